/*
 * Delete result that can carry statics, static files, folders, versioned files, sorted URNs,
 * relationships, page info and counts; every field is optional and null when missing from the
 * JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class DeleteLineagesResponse
    {
        [JsonProperty("statics", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Static> Statics { get; set; }

        [JsonProperty("staticFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<StaticFile> StaticFiles { get; set; }

        [JsonProperty("folders", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Folder> Folders { get; set; }

        [JsonProperty("versionedFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<VersionedFile> VersionedFiles { get; set; }

        /// <summary>
        /// Plain URN strings, unlike the typed entity collections around it.
        /// </summary>
        [JsonProperty("sortedUrns", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<string> SortedUrns { get; set; }

        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Relationship> Relationships { get; set; }

        /// <summary>
        /// Page info and the two counts sit alongside the collections; a null Page means the JSON
        /// had no page field.
        /// </summary>
        [JsonProperty("page", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public PageInfo Page { get; set; }

        /// <summary>
        /// Nullable longs tell a missing count apart from a reported zero: {"totalCount":0} gives
        /// 0, while leaving the field out gives null.
        /// </summary>
        [JsonProperty("totalCount", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? TotalCount { get; set; }

        [JsonProperty("filteredCount", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? FilteredCount { get; set; }
    }
}
