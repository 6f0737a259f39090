/*
 * Holds one drive node read from JSON by Json.NET; the drive tree can nest through either children
 * or childNode. getChildren picks whichever list is present, and isHidden reads the string flag as
 * a boolean. makeMap and makeMapList turn drives into dictionaries keyed by the C# property names
 * rather than the JSON names, for example driveId instead of id.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DrareLio
{
	[JsonObject("drive")]
	public class DriveInfo
	{
		[JsonProperty("id")]
		public string driveId { get; set; }
		[JsonProperty("driveName")]
		public string driveName { get; set; }
		[JsonProperty("hidden")]
		public string hidden { get; set; }
		[JsonProperty("tagList")]
		public List<string> tagList { get; set; }
		[JsonProperty("part")]
		public string part { get; set; }
		[JsonProperty("driveUserType")]
		public string driveUserType { get; set; }
		[JsonProperty("nodeId")]
		public string nodeId { get; set; }
		[JsonProperty("parentId")]
		public string parentId { get; set; }
		[JsonProperty("teamId")]
		public string teamId { get; set; }
		[JsonProperty("resourceType")]
		public string resourceType { get; set; }
		[JsonProperty("children")]
		public List<DriveInfo> children { get; set; }
		[JsonProperty("childNode")]
		public List<DriveInfo> childNode { get; set; }
		[JsonProperty("treeTeemPart")]
		public string treeTeemPart { get; set; }
		[JsonProperty("independent")]
		public string independent { get; set; }

		/// <summary>
		/// Builds a new dictionary on each call. childNode is not among the keys, and children goes
		/// in as the same list reference, without being converted to maps.
		/// </summary>
		public IDictionary<string, object> makeMap()
		{
			IDictionary<string, object> map = new Dictionary<string, object>();
			map.Add("driveId", driveId);
			map.Add("driveName", driveName);
			map.Add("hidden", hidden);
			map.Add("tagList", tagList);
			map.Add("part", part);
			map.Add("driveUserType", driveUserType);
			map.Add("nodeId", nodeId);
			map.Add("parentId", parentId);
			map.Add("teamId", teamId);
			map.Add("resourceType", resourceType);
			map.Add("treeTeemPart", treeTeemPart);
			map.Add("independent", independent);
			map.Add("children", children);

			return map;
		}

		public static List<IDictionary<string, object>> makeMapList(List<DriveInfo> dInfoList)
		{
			List<IDictionary<string, object>> mapList = new List<IDictionary<string, object>>();

			// Iterates dInfoList directly, so the argument must be non-null; an empty list gives
			// an empty result.
			foreach(DriveInfo dInfo in dInfoList)
			{
				mapList.Add(dInfo.makeMap());
			}

			return mapList;
		}

		public List<DriveInfo> getChildren()
		{
			// Prefers children, returning childNode only when children is null; the result is null
			// if both are null.
			if (this.children == null) return this.childNode;
			return this.children;
		}

		public bool isHidden()
		{
			// Case-insensitive match: "True" or "true" gives true, while null, "1" or "yes" give
			// false.
			if (this.hidden != null && this.hidden.ToUpper().Equals("TRUE"))
			{
				return true;
			}
			return false;
		}
	}
}
