using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The response for UPdateVersionedFiles.
    /// </summary>
    public class UpdateVersionedFilesResponse
    {
        /// <summary>
        /// Collection of Relationship(s) created. This includes any automatically-made production relationships.
        /// </summary>
        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Relationship> Relationships { get; set; }

        /// <summary>
        /// Collection of new lineage/versionedFile pairings created. If a new version was created,
        /// this is a plural IEnumerable.
        /// </summary>
        [JsonProperty("lineageAndVersions", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<VersionAndLineage> LineageAndVersions { get; set; }

        /// <summary>
        /// Contains the aggregate results of an UpdateVersionedFiles call to indicate whether 
        /// the request succeeded, or whether it is still running asynchronously.
        /// </summary>
        [JsonProperty("aggregateResults", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<AggregateResult> AggregateResults {get;set;}
    }
}
