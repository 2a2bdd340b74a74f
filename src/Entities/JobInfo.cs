/*
 * Pairs an entity URN with a job id under the keys entityUrn and jobId. Both are optional, and the
 * shape matches MoveFolderJob and NodeJob.
 */
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;


namespace Autodesk.WipDm.Client.Entities
{
    public class JobInfo
    {
        [JsonProperty("entityUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string EntityUrn
        {
            get;
            set;
        }


        [JsonProperty("jobId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string JobId
        {
            get;
            set;
        }
    }
}
