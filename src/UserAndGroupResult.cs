/*
 * Response envelope carrying a success flag together with the groups and users returned.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DrareLio
{
	[JsonObject("userAndGroupInfo")]
	class UserAndGroupResult
	{
		[JsonProperty("result")]
		public bool result { get; set; }

		[JsonProperty("groupList")]
		public List<GroupInfo> groupList { get; set; }

		[JsonProperty("userList")]
		public List<UserInfo> userList { get; set; }
	}
}
