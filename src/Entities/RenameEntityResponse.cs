using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The response for RenameEntity.
    /// </summary>
    public class RenameEntityResponse
    {
        /// <summary>
        /// Contains the VersionedFile and its lineage. This will only be present if 
        /// the updated node was a VersionedFile.
        /// </summary>
        [JsonProperty("versionedFile", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public VersionAndLineage VersionedFile { get; set; }

        /// <summary>
        /// The updated Static. This will only be present if the updated node was a Static.
        /// </summary>
        [JsonProperty("staticFile", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public StaticFile StaticFile { get; set; }

        /// <summary>
        /// The updated Folder. This will only be present if the updated node was a Folder.
        /// </summary>
        [JsonProperty("folder", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Folder Folder { get; set; }

        /// <summary>
        /// The associated feeds branch of the renamed entity
        /// </summary>
        [JsonProperty("branch", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Branch { get; set; }
    }
}
