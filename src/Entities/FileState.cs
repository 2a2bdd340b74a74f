using Autodesk.Extensions.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// State flags for a versioned file.
    /// </summary>
    public enum FileState
    {
        /// <summary>
        /// Unsupported state.
        /// </summary>
        [JsonEnumString("UNSUPPORTED")]
        Unsupported,

        /// <summary>
        /// The design file is stored in WIP DM, but the high level visualisation file,
        /// such as an SVF file, is not available. An application can use the file's URN
        /// to access the design file.
        /// </summary>
        [JsonEnumString("CONTENT_NOT_AVAILABLE")]
        ContentNotAvailable,

        /// <summary>
        /// (implicit) The design file information is available in the following properties within
        /// the versioned file: fileSize, mimeType, storageUrn, fileType (available only if file was uploaded
        /// using the v1.2 API version, not available for OBJs).
        /// </summary>
        [JsonEnumString("CONTENT_AVAILABLE")]
        ContentAvailable,

        /// <summary>
        /// (implicit)
        /// </summary>
        [JsonEnumString("VIEWABLES_REGISTERED")]
        ViewablesRegistered,

        /// <summary>
        /// (implicit)
        /// </summary>
        [JsonEnumString("TRANSLATABLE")]
        Translatable,

        /// <summary>
        /// (implicit)
        /// </summary>
        [JsonEnumString("TRANSLATABLE_DESTRUCTIBLE")]
        TranslatableDestructible,

        /// <summary>
        /// An application has requested a file translation.
        /// </summary>
        [JsonEnumString("TRANSLATE_STARTED")]
        TranslateStarted,

        /// <summary>
        /// The file translation failed. Details about the failure can be found in the payload property of the versioned file.
        /// </summary>
        [JsonEnumString("TRANSLATE_FAILURE")]
        TranslateFailure,

        /// <summary>
        /// The file translation succeeded. The translation status URL can be found in the payload property of the versioned file.
        /// </summary>
        [JsonEnumString("TRANSLATE_COMPLETED")]
        TranslateCompleted,

        /// <summary>
        /// The file generating viewable failed. Details about the failure can be found in the payload property of the versioned file.
        /// </summary>
        [JsonEnumString("VIEWABLES_FAILURE")]
        ViewablesFailure,
    }
}
