using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// File fields shared by versioned files; VersionedFile implements these as nullable JSON
    /// properties.
    /// </summary>
    public interface IFile
    {
        /// <summary>
        /// Mime type      
        /// </summary>
        string MimeType { get; set; }

        /// <summary>
        /// OSS URN     
        /// </summary>
        string StorageUrn { get; set; }

        /// <summary>
        /// collection of flags that represent the state of the versioned file      
        /// </summary>
        IEnumerable<FileState> States { get; set; }

        /// <summary>
        /// Size of the file in bytes      
        /// </summary>
        long? FileSize { get; set; }

        /// <summary>
        /// File extension      
        /// </summary>
        string FileType { get; set; }

        /// <summary>
        /// File translation payload      
        /// </summary>
        string TranslationPayload { get; set; }

        /// <summary>
        /// The storage type of the file.
        /// </summary>
        StorageType StorageType { get; set; }

        /// <summary>
        /// The name of the file.
        /// </summary>
        string Name { get; set; }
    }
}
