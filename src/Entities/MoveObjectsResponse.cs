/*
 * Response listing the static and versioned files returned from the move, plus PartialError
 * entries. All three lists are optional and null when absent, so errors can arrive next to
 * returned files.
 */
using Autodesk.WipDm.Client.Entities;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class MoveObjectsResponse
    {
        [JsonProperty("staticFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<StaticFile> StaticFiles
        {
            get;
            set;
        }


        [JsonProperty("versionedFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<VersionAndLineage> VersionedFiles
        {
            get;
            set;
        }


        /// <summary>
        /// Each PartialError holds a URN, a message, an error code string and an HTTP code.
        /// </summary>
        [JsonProperty("errors", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<PartialError> Errors
        {
            get;
            set;
        }
    }
}
