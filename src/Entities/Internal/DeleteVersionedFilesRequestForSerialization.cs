/*
 * Builds the JSON body for a versioned file delete request. The versionedFiles list is required,
 * and forceDelete is dropped from the output when null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities.Internal
{
    public class DeleteVersionedFilesRequestForSerialization : WipRequest
    {
        [JsonProperty("versionedFiles", Required = Required.Always)]
        public IEnumerable<VersionedFile> VersionedFiles { get; set; }

        [JsonProperty("forceDelete", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool? ForceDelete { get; set; }
    }
}
