/*
 * Copy result holding the copied folder and a job id; both are optional, so either may be null
 * after deserialization.
 */
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class CopyFolderResponse
    {
        [JsonProperty("copiedFolder", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Folder CopiedFolder { get; set; }

        [JsonProperty("jobId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string JobId { get; set; }
    }
}
