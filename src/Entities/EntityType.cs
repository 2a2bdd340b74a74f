using Autodesk.Extensions.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// This value indicates the type of vault entity.
    /// </summary>
    public enum EntityType
    {
        /// <summary>
        /// A Versioned File.
        /// </summary>
        [JsonEnumString("VERSIONED_FILE")]
        VersionedFile,

        /// <summary>
        /// A Lineage.
        /// </summary>
        [JsonEnumString("LINEAGE")]
        Lineage,

        /// <summary>
        /// A Static.
        /// </summary>
        [JsonEnumString("STATIC")]
        Static,

        /// <summary>
        /// A Folder.
        /// </summary>
        [JsonEnumString("FOLDER")]
        Folder,

    }
}
