/*
 * Models a versioned file by adding content fields to VersionedNode and implementing IFile. Every
 * property is optional in JSON and is omitted on output when null. The items in States and the
 * StorageType value pass through JsonEnumStringConverter, so they use the mapped strings rather
 * than numbers.
 */
using System.Collections.Generic;
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Inherits versionNumber from VersionedNode. The IFile members are implemented here as plain
    /// auto properties.
    /// </summary>
    public class VersionedFile : VersionedNode, IFile
    {
        /// <summary>
        /// Mime type      
        /// </summary>
        [JsonProperty("mimeType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string MimeType { get; set; }

        /// <summary>
        /// OSS URN     
        /// </summary>
        [JsonProperty("storageUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string StorageUrn { get; set; }

        /// <summary>
        /// Lineage URN     
        /// </summary>
        [JsonProperty("lineageUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string LineageUrn { get; set; }

        /// <summary>
        /// Collection of flags that represent the state of the versioned file      
        /// </summary>
        [JsonProperty("states", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, ItemConverterType = typeof(JsonEnumStringConverter))]
        public IEnumerable<FileState> States { get; set; }

        /// <summary>
        /// Size of the file in bytes      
        /// </summary>
        [JsonProperty("fileSize", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? FileSize { get; set; }

        /// <summary>
        /// File extension      
        /// </summary>
        [JsonProperty("fileType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FileType { get; set; }

        /// <summary>
        /// File translation payload     
        /// </summary>
        [JsonProperty("translationPayload", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string TranslationPayload { get; set; }

        /// <summary>
        /// Defaults to OSS, so a payload without storageType reads as OSS. Because the enum is not
        /// nullable, it is never null, so NullValueHandling.Ignore never drops it and it is always
        /// written.
        /// </summary>
        [JsonProperty("storageType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public StorageType StorageType { get; set; } = StorageType.OSS;

        /// <inheritdoc />
        [JsonProperty("name", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

    }
}
