/*
 * Builds the JSON body for a lineage delete request. The lineages list is required, and
 * forceDelete is left out when null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities.Internal
{
    public class DeleteLineagesRequestForSerialization : WipRequest
    {
        public DeleteLineagesRequestForSerialization()
        {
            // Starts with an empty list, so Lineages is never null unless a caller assigns null.
            Lineages = new List<Lineage>();
        }

        [JsonProperty("lineages", Required = Required.Always)]
        public IEnumerable<Lineage> Lineages { get; set; }

        [JsonProperty("forceDelete", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool? ForceDelete { get; set; }
    }
}
