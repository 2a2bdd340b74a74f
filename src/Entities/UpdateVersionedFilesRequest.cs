using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The request for UpdateVersionedFiles.
    /// </summary>
    public class UpdateVersionedFilesRequest : WipRequest
    {
        /// <summary>
        /// The information about the versioned file.
        /// </summary>
        [JsonProperty("versionedFileDetail", Required = Required.Always)]
        public VersionedFileDetail VersionedFileDetail { get; set; }
    }
}
