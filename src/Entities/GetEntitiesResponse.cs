/*
 * Response body that Newtonsoft.Json fills from the keys versionedFiles, statics, staticFiles,
 * folders and relationships, plus sortedUrns, paging data and two counts. Every property is
 * optional and null-ignored, so a group the server leaves out stays null rather than empty and
 * must be null-checked before enumerating. It has the same properties and JSON keys as
 * GetFolderContentsResponse.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Autodesk.WipDm.Client.Entities
{
    public class GetEntitiesResponse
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
        /// A plain list of URN strings, kept apart from the typed entity groups above.
        /// </summary>
        [JsonProperty("sortedUrns", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<string> SortedUrns
        {
            get;
            set;
        }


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
        /// The counts are long?, so a missing count reads as null rather than 0. Nothing here ties
        /// TotalCount or FilteredCount to the length of the lists.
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
