using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Class pairing a VersionedFile to its Lineage
    /// </summary>
    public class VersionAndLineage
    {
        /// <summary>
        /// The lineage to which the versioned file belongs.
        /// </summary>
        [JsonProperty("lineage", Required = Required.Always)]
        public Lineage Lineage { get; set; }

        /// <summary>
        /// The versioned file within a series of lineages (like a "file history" / timeline).
        /// </summary>
        [JsonProperty("versionedFile", Required = Required.Always)]
        public VersionedFile VersionedFile { get; set; }
    }
}
