/*
 * Folder listing that Newtonsoft.Json deserializes, split into versioned files, statics, static
 * files and folders, plus relationships, a URN list, PageInfo and two counts. It repeats
 * GetEntitiesResponse key for key. Each property is optional with NullValueHandling.Ignore, so a
 * JSON null or an absent key leaves it null, and readers must handle null for every group.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Autodesk.WipDm.Client.Entities
{
    public class GetFolderContentsResponse
    {
        [JsonProperty("versionedFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<VersionAndLineage> VersionedFiles
        {
            get;
            set;
        }


        [JsonProperty("statics", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Static> Statics
        {
            get;
            set;
        }


        [JsonProperty("staticFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<StaticFile> StaticFiles
        {
            get;
            set;
        }


        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Relationship> Relationships
        {
            get;
            set;
        }


        /// <summary>
        /// URNs as bare strings, separate from the typed groups.
        /// </summary>
        [JsonProperty("sortedUrns", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<string> SortedUrns
        {
            get;
            set;
        }


        /// <summary>
        /// Page carries the limit, offset and next/previous URLs; it is null when the response has
        /// no page key.
        /// </summary>
        [JsonProperty("page", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public PageInfo Page
        {
            get;
            set;
        }


        [JsonProperty("folders", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Folder> Folders
        {
            get;
            set;
        }
        
        /// <summary>
        /// Both counts are nullable longs, so absence reads as null, never 0.
        /// </summary>
        [JsonProperty("totalCount", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? TotalCount
        {
            get;
            set;
        }
        
        [JsonProperty("filteredCount", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? FilteredCount
        {
            get;
            set;
        }
    }
}
