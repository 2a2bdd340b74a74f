using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The response for UpdateEntitiesProperties.
    /// </summary>
    public class UpdateEntitiesPropertiesResponse
    {
        /// <summary>
        /// List of VersionedFiles and their lineages updated.
        /// </summary>
        [JsonProperty("versionedFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<VersionAndLineage> VersionedFiles { get; set; }

        /// <summary>
        /// List of Statics updated by the request.
        /// </summary>
        [JsonProperty("statics", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<Static> Statics { get; set; }

        /// <summary>
        /// List of StaticFiles updated by the request.
        /// </summary>
        [JsonProperty("staticFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<StaticFile> StaticFiles { get; set; }

        /// <summary>
        /// List of Relationship(s) created or updated by the request.
        /// </summary>
        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<Relationship> Relationships { get; set; }

        /// <summary>
        /// URN of the sorted collection of VersionedFiles, Statics and StaticFiles.
        /// </summary>
        [JsonProperty("sortedUrns", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<string> SortedUrns { get; set; }

        /// <summary>
        /// PageInfo object that includes the offset and count.
        /// </summary>
        [JsonProperty("page", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public PageInfo Page { get; set; }

        /// <summary>
        /// List of Folders updated by this request.
        /// </summary>
        [JsonProperty("folders", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Folder> Folders { get; set; }

        /// <summary>
        /// Total count of results.
        /// </summary>
        [JsonProperty("totalCount", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? TotalCount { get; set; }

        /// <summary>
        /// Total count of filtered results.
        /// </summary>
        [JsonProperty("filteredCount", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? FilteredCount { get; set; }

        /// <summary>
        /// A list of PartialError associated with this request. All other successful requests will be returned.
        /// </summary>
        [JsonProperty("errors", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<PartialError> Errors { get; set; }
    }
}
