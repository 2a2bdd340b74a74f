using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The response to UpdateLineages.
    /// </summary>
    public class UpdateLineagesResponse
    {
        /// <summary>
        /// The collection of lineages that were created/updated.
        /// </summary>
        [JsonProperty("lineages", Required = Required.Always)]
        public IEnumerable<Lineage> Lineages { get; set; }

        /// <summary>
        /// The collection of Relationships that were created.
        /// </summary>
        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Relationship> Relationships { get; set; }
    }
}
