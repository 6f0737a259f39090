/*
 * Holds a JSON reply read by Newtonsoft.Json: an error code and message, plus two URLs.
 */
using Newtonsoft.Json;

namespace DrareLio
{
	[JsonObject("idpInfo")]
	public class IdpInfo
	{
		[JsonProperty("errorCode")]
		public int errorCode { get; set; }

		[JsonProperty("errorMessage")]
		public string errorMessage { get; set; }

		[JsonProperty("idpURL")]
		public string idpURL { get; set; }

		/// <summary>
		/// The JSON key differs from this property's name.
		/// </summary>
		[JsonProperty("brasaro_service_server_url")]
		public string serviceServerURL { get; set; }
	}
}
