/*
 * Gives each client API call a string identifier through a LoggingId attribute on every member of
 * LogId. Each string equals its member name except MoveObjects, so logs should be searched by the
 * string rather than the enum name. A new call needs a new member with its own attribute, and
 * renaming a member leaves the logged string unchanged unless the attribute is edited too.
 */
namespace Autodesk.WipDm.Client.Logging
{
    /// <summary>
    /// Identifiers for api methods / http requests. Used for logging and telemetry.
    /// </summary>
    public enum LogId
    {
        /// <summary>
        /// Members have no explicit values, so their integers follow declaration order. Inserting a
        /// member in the middle shifts the numbers of every member after it, which matters to code
        /// that stores or compares the integers instead of the names or strings.
        /// </summary>
        [LoggingId("GetLineage")]
        GetLineage,

        [LoggingId("GetLineageVersions")]
        GetLineageVersions,

        [LoggingId("GetLineageVersionsPage")]
        GetLineageVersionsPage,

        [LoggingId("CreateVersionedFiles")]
        CreateVersionedFiles,

        [LoggingId("CreateStatics")]
        CreateStatics,

        [LoggingId("DeleteStatics")]
        DeleteStatics,

        [LoggingId("UpdateVersionedFiles")]
        UpdateVersionedFiles,

        [LoggingId("GetVersionedFile")]
        GetVersionedFile,

        [LoggingId("GetDesignDescription")]
        GetDesignDescription,

        [LoggingId("CountRelationships")]
        CountRelationships,

        [LoggingId("CreateRelationships")]
        CreateRelationships,

        [LoggingId("UpdateRelationships")]
        UpdateRelationships,

        [LoggingId("DeleteRelationships")]
        DeleteRelationships,

        [LoggingId("QueryRelationships")]
        QueryRelationships,

        [LoggingId("QueryRelationshipsLight")]
        QueryRelationshipsLight,

        [LoggingId("GetRelationships")]
        GetRelationships,

        [LoggingId("DeleteLineages")]
        DeleteLineages,

        [LoggingId("PurgeLineages")]
        PurgeLineages,

        [LoggingId("UpdateLineages")]
        UpdateLineages,

        [LoggingId("DeleteVersionedFiles")]
        DeleteVersionedFiles,

        [LoggingId("GetSystemData")]
        GetSystemData,

        [LoggingId("GetFolder")]
        GetFolder,

        [LoggingId("GetOrCreateFolderPath")]
        GetOrCreateFolderPath,

        [LoggingId("GetEntitiesByPath")]
        GetEntitiesByPath,

        [LoggingId("GetFolderContents")]
        GetFolderContents,

        [LoggingId("GetFolderContentsPage")]
        GetFolderContentsPage,
        
        [LoggingId("QueryFolderContents")]
        QueryFolderContents,

        [LoggingId("CreateFolders")]
        CreateFolders,

        [LoggingId("UpdateFolders")]
        UpdateFolders,

        [LoggingId("DeleteFolders")]
        DeleteFolders,

        [LoggingId("MoveFolders")]
        MoveFolders,

        [LoggingId("CopyFolder")]
        CopyFolder,

        /// <summary>
        /// The logged string is "MoveEntities" while the member is MoveObjects, so entries for this
        /// call appear under MoveEntities.
        /// </summary>
        [LoggingId("MoveEntities")]
        MoveObjects,

        [LoggingId("CreateFileStoreUrn")]
        CreateFileStoreUrn,

        [LoggingId("AggregateEntities")]
        AggregateEntities,

        [LoggingId("GetEntities")]
        GetEntities,

        [LoggingId("RenameEntity")]
        RenameEntity,

        [LoggingId("GetFolderParents")]
        GetFolderParents,

        [LoggingId("AssignPolicy")]
        AssignPolicy,

        [LoggingId("GetPolicies")]
        GetPolicies,

        [LoggingId("GetDownloadUrl")]
        GetDownloadUrl,

        [LoggingId("GetJob")]
        GetJob,

        /// <summary>
        /// C# allows the trailing comma after the last member, so a new member can be appended
        /// without editing this line.
        /// </summary>
        [LoggingId("UpdateEntitiesProperties")]
        UpdateEntitiesProperties,
    }
}
