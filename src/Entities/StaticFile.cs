using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// StaticFiles are place holders for unmanaged input and output files.
    /// The metadata is stored, and the file itself gets its meta-related URN.
    /// </summary>
    public class StaticFile : Node, IFile
    {
        /// <summary>
        /// User-friendly name of the static file.
        /// </summary>
        [JsonProperty("title", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// Mime type of the static file.
        /// </summary>
        [JsonProperty("mimeType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MimeType { get; set; }

        /// <summary>
        /// WIP URN identifying the static file in the storage system.
        /// </summary>
        [JsonProperty("storageUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string StorageUrn { get; set; }

        /// <summary>
        /// States of the static file.
        /// </summary>
        [JsonProperty("states", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, ItemConverterType = typeof(JsonEnumStringConverter))]
        public IEnumerable<FileState> States { get; set; }

        /// <summary>
        /// File size in bytes.
        /// </summary>
        [JsonProperty("fileSize", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? FileSize { get; set; }

        /// <summary>
        /// File type identifies, and has the same meaning as the extension in Windows.
        /// </summary>
        [JsonProperty("fileType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FileType { get; set; }

        /// <summary>
        /// Used to send messages between asynchronous translation services regarding the status of the translation.
        /// </summary>
        [JsonProperty("translationPayload", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string TranslationPayload { get; set; }

        /// <summary>
        /// Type of the OSS storage (OBJECT, BLOB, CAS, etc).
        /// </summary>
        [JsonProperty("storageType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public StorageType StorageType { get; set; }

        /// <summary>
        /// The name of the file including the extension (i.e. MyDrawing.dwg).
        /// Note: the file extension must be in lower case for WIP update API operations.
        /// </summary>
        [JsonProperty("name", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// URN of the Folder to which the entity belongs.
        /// </summary>
        [JsonProperty("parentFolderUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ParentFolderUrn { get; set; }
    }
}
