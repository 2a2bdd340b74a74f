using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The response for PurgeLinages. All the results will run asynchronously.
    /// </summary>
    public class PurgeLineagesResponse
    {
        /// <summary>
        /// A list of the JobInfo objects corresponding to each Lineage to be purged.
        /// </summary>
        [JsonProperty("jobDetails", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<JobInfo> JobDetails { get; set; }
    }
}
