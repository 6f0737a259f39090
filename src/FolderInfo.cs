/*
 * One folder in a folder tree from JSON. children starts as an empty list and has a private
 * setter.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DrareLio
{
	class FolderInfo
	{
		[JsonProperty("tag")]
		public List<string> tag { get; set; }
		[JsonProperty("folderName")]
		public string folderName { get; set; }

		[JsonProperty("children")]
		public List<FolderInfo> children { get; private set; }

		public FolderInfo()
		{
			this.children = new List<FolderInfo>();
		}
	}
}
