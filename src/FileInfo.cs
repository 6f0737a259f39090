/*
 * One file entry from JSON, with every field, including size, kept as a string rather than parsed.
 */
using Newtonsoft.Json;

namespace DrareLio
{
	[JsonObject("file")]
	public class FileInfo
	{
		[JsonProperty("fileName")]
		public string fileName { get; set; }
		[JsonProperty("size")]
		public string size { get; set; }
		[JsonProperty("fileId")]
		public string fileId { get; set; }
		[JsonProperty("status")]
		public string status { get; set; }
	}
}
