/*
 * Request listing version/lineage pairs to create, together with copy and MIME flags,
 * relationships and aggregate entities sent in the same call.
 */
using System.Collections.Generic;
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class CreateVersionedFilesRequest : WipRequest
    {
        [JsonProperty("versionsAndLineages", Required = Required.Always)]
        public ICollection<VersionAndLineage> VersionsAndLineages { get; set; }

        /// <summary>
        /// Nullable flags are omitted from the JSON when null, rather than being sent as false.
        /// </summary>
        [JsonProperty("copyRelationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool? CopyRelationships { get; set; }

        [JsonProperty("allowMimeTypeChange", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool? AllowMimeTypeChange { get; set; }

        /// <summary>
        /// Both collections default to empty arrays and serialize as []; arrays are fixed-size, so
        /// Add on them throws NotSupportedException.
        /// </summary>
        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<Relationship> Relationships { get; set; } = new Relationship[] { };

        [JsonProperty("aggregateEntities", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<AggregateEntity> AggregateEntities { get; set; } = new AggregateEntity[] { };
    }
}
