/*
 * Response envelope for a folder list, with a success flag, an error code and message, the
 * folders, and a string form. folderListStr can only be set inside this assembly.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace DrareLio
{
	class FolderListInfo
	{
		[JsonProperty("result")]
		public bool result { get; set;}
		[JsonProperty("errorCode")]
		public string errorCode { get; set; }
		[JsonProperty("errorMessage")]
		public string errorMessage { get; set; }

		[JsonProperty("folderList")]
		public List<FolderInfo> folderList
		{
			get; set;
		}
		[JsonProperty("folderListStr")]
		public string folderListStr { get; internal set; }

	}
}
