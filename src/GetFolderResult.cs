/*
 * Response envelope with a success flag and the folders returned.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DrareLio
{
	class GetFolderResult
	{
		[JsonProperty("result")]
		public bool result { get; set; }

		[JsonProperty("folderList")]
		public List<FolderInfo> folderList { get; set; }
	}
}
