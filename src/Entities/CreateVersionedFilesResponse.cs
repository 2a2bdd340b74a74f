/*
 * Result of creating versioned files: lineage/version pairs, relationships, aggregate results and
 * partial errors, each optional and null when its field is absent from the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class CreateVersionedFilesResponse
    {
        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Relationship> Relationships { get; set; }

        [JsonProperty("lineageAndVersions", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<VersionAndLineage> LineageAndVersions { get; set; }

        // This property should only be populated when "aggregateEntities" is specified in the request
        [JsonProperty("aggregateResults", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<AggregateResult> AggregateResults { get; set; }

        /// <summary>
        /// Holds PartialError entries, so one response can carry both created items and errors; it
        /// is null when the JSON has no errors field.
        /// </summary>
        [JsonProperty("errors", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<PartialError> Errors { get; set; }
    }
}
