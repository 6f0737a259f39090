/*
 * Holds a named list of files for JSON under the object name "fileSet". The constructor starts
 * fileList empty rather than null.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace DrareLio
{
    [JsonObject("fileSet")]
    public class FileSetInfo
    {
        [JsonProperty("fileSetName")]
        public string fileSetName { get; set; }
        [JsonProperty("fileList")]
        public List<FileInfo> fileList { get; set; }

        public FileSetInfo()
        {
            fileList = new List<FileInfo>();
        }
    }
}
