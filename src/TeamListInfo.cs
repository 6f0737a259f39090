/*
 * Receives a team-list reply from JSON: a result flag, an error code and message, and team entries
 * as loose key-value maps.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DrareLio
{
    internal class TeamListInfo
    {
        [JsonProperty("result")]
        public bool result { get; set; }
        [JsonProperty("errorCode")]
        public int errorCode { get; set; }
        [JsonProperty("errorMessage")]
        public string errorMessage { get; set; }
        [JsonProperty("teamInfoList")]
        public List<Dictionary<string, object>> teamInfoList { get; set; }
        /// <summary>
        /// The JSON key treeNodeList is read into a string, so the node list stays raw text here.
        /// </summary>
        [JsonProperty("treeNodeList")]
        public string treeNodeListStr { get; set; }
    }
}
