using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Request for UpdateFolders.
    /// </summary>
    public class UpdateFoldersRequest : WipRequest
    {
        /// <summary>
        /// Collection of folders to update.
        /// </summary>
        public ICollection<Folder> Folders { get; set; }
    }
}
