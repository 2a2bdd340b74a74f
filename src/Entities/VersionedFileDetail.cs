/*
 * Holds the detail sections for a versioned file: relationships, lineage and version pairs, and
 * aggregate entities. Each section may be null in JSON and is omitted on output when null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class VersionedFileDetail
    {
        [JsonProperty("relationships", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<Relationship> Relationships { get; set; }

        [JsonProperty("lineageAndVersions", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<VersionAndLineage> LineageAndVersions { get; set; }

        /// <summary>
        /// The JSON name is singular ("aggregateEntity"), although the property holds a collection.
        /// </summary>
        [JsonProperty("aggregateEntity", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<AggregateEntity> AggregateEntities { get; set; }
    }
}
