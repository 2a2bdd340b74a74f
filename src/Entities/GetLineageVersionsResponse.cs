/*
 * One page of versions: the JSON key collection maps to Versions, and Page carries the paging
 * data.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class GetLineageVersionsResponse
    {
        /// <summary>
        /// Both are optional, so a missing collection leaves Versions null, not empty.
        /// </summary>
        [JsonProperty("collection", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<VersionedFile> Versions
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
    }
}
