/*
 * One group node from JSON, which nests subgroups through children and points to its parent by id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DrareLio
{
	[JsonObject("groupInfo")]
	class GroupInfo
	{
		[JsonProperty("groupName")]
		public string groupName { get; set; }

		[JsonProperty("groupId")]
		public string groupId { get; set; }

		[JsonProperty("children")]
		public List<GroupInfo> children { get; set; }

		[JsonProperty("parentId")]
		public string parentId { get; set; }

		/// <summary>
		/// Shallow copy: the new children list holds the same child objects, and a null children
		/// list becomes an empty one.
		/// </summary>
		public GroupInfo clone()
		{
			GroupInfo ret = new GroupInfo();
			ret.groupName = this.groupName;
			ret.groupId = this.groupId;
			ret.children = new List<GroupInfo>();
			if (this.children != null)
			{
				ret.children.AddRange(this.children);
			}
			ret.parentId = this.parentId;

			return ret;
		}
	}
}
