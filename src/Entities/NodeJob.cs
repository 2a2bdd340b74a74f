/*
 * Job id and entity URN under the keys jobId and entityUrn. The shape is identical to
 * MoveFolderJob and JobInfo, and both fields are optional.
 */
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class NodeJob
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
