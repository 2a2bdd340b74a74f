using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The request for UpdateLineages.
    /// </summary>
    public class UpdateLineagesRequest : WipRequest
    {
        /// <summary>
        /// The collection of lineages to create/update.
        /// </summary>
        [JsonProperty("lineages", Required = Required.Always)]
        public ICollection<Lineage> Lineages { get; set; }

        /// <summary>
        /// The collection of Relationships to make.
        /// </summary>
        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<Relationship> Relationships { get; set; } = new Relationship[0];
    }
}
