using Autodesk.Extensions.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Tyoes of async jobs recognized in WIP DM.
    /// </summary>
    public enum JobType
    {
        /// <summary>
        /// An uknown job type.
        /// </summary>
        [JsonEnumString("UNSUPPORTED")]
        Unsupported,

        /// <summary>
        /// A delete folder request.
        /// </summary>
        [JsonEnumString("FOLDER_DELETE")]
        FolderDelete,

        /// <summary>
        /// A restore folder request.
        /// </summary>
        [JsonEnumString("FOLDER_RESTORE")]
        FolderRestore,

        /// <summary>
        /// A entity purge request.
        /// </summary>
        [JsonEnumString("ENTITY_PURGE")]
        EntityPurge,

        /// <summary>
        /// A folder update request.
        /// </summary>
        /// <remarks>
        /// This indicates a role assignment.
        /// </remarks>
        [JsonEnumString("FOLDER_UPDATE_POLICIES")]
        FolderUpdatePolicies,

        /// <summary>
        /// A folder update userData request.
        /// </summary>
        [JsonEnumString("FOLDER_UPDATE_USER_DATA")]
        FolderUpdateUserData,

        /// <summary>
        /// A folder copy request.
        /// </summary>
        [JsonEnumString("FOLDER_COPY")]
        FolderCopy,

        /// <summary>
        /// A legacy project migration.
        /// This is used to migrate content from a legacy VAULT project to vault basic/pro hub/folder.
        /// </summary>
        [JsonEnumString("LEGACY_PROJECT_MIGRATE")]
        LegacyProjectMigrate,

        /// <summary>
        /// A folder move request
        /// </summary>
        [JsonEnumString("FOLDER_MOVE")]
        FolderMove,

    }
}
