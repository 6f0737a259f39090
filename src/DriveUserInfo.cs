/*
 * Response envelope pairing a success flag with the list of users returned.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DrareLio
{
	[JsonObject("driveUser")]
	class DriveUserInfo
	{
		[JsonProperty("result")]
		public bool result { get; set; }

		[JsonProperty("userList")]
		public List<UserInfo> userList { get; set; }
	}
}
