using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// A collection of relationships returned by a query
    /// </summary>
    public class RelationshipQueryResults
    {
        /// <summary>
        /// The list of VersionAndLineage matching the query.
        /// </summary>
        [JsonProperty("versionedFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<VersionAndLineage> VersionedFiles { get; set; } = null;

        /// <summary>
        /// The list of Static nodes returned by query.
        /// </summary>
        [JsonProperty("statics", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Static> Statics { get; set; } = null;

        /// <summary>
        /// The list of StaticFile matching the query. StaticFile is a type of Node.
        /// </summary>
        [JsonProperty("staticFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<StaticFile> StaticFiles { get; set; }

        /// <summary>
        /// The list of relationships that match the query.
        /// </summary>
        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Relationship> Relationships { get; set; } = null;

        /// <summary>
        /// PageInfo object that includes the offset and count.
        /// </summary>
        [JsonProperty("page", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public PageInfo Page { get; set; }

        /// <summary>
        /// The URN of the sorted VersionAndLineage (VersionedFile, Static, StaticFile) objects.
        /// </summary>
        [JsonProperty("sortedUrns", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<string> SortedUrns { get; set; }

        /// <summary>
        /// A list of Folder objects that match the query.
        /// </summary>
        [JsonProperty("folders", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Folder> Folders { get; set; }

        /// <summary>
        /// Total count of relationships.
        /// </summary>
        [JsonProperty("totalCount", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? TotalCount { get; set; }

        /// <summary>
        /// Count of filtered relationships.
        /// </summary>
        [JsonProperty("filteredCount", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? FilteredCount { get; set; }
    }
}
