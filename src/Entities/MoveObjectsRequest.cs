/*
 * Request listing static files and versioned files under the keys staticFiles and versionedFiles.
 * A null collection is left out of the JSON, so one kind can be sent without the other.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class MoveObjectsRequest : WipRequest
    {
        [JsonProperty("staticFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<StaticFile> StaticFiles
        {
            get;
            set;
        }


        [JsonProperty("versionedFiles", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<VersionAndLineage> VersionedFiles
        {
            get;
            set;
        }
    }
}
