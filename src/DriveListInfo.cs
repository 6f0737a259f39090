/*
 * Response envelope for a drive list, holding a success flag, an error message and the drives
 * returned.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DrareLio
{
	class DriveListInfo
	{
		[JsonProperty("result")]
		public bool result { get; set; }
		[JsonProperty("errorMessage")]
		public string errorMessage { get; set; }

		[JsonProperty("driveInfoList")]
		public List<DriveInfo> driveInfoList { get; set; }
	}
}
