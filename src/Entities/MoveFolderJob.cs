/*
 * Job id and entity URN under the keys jobId and entityUrn. The shape matches NodeJob and JobInfo,
 * but it is a separate type.
 */
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class MoveFolderJob
    {
        [JsonProperty("jobId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string JobId
        {
            get;
            set;
        }


        [JsonProperty("entityUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string EntityUrn
        {
            get;
            set;
        }
    }
}
