/*
 * Groups a folder's folders, static files and versioned files into three lists that carry no JSON
 * attributes.
 */
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class FolderContents
    {
        public IList<Folder> Folders { get; set; }

        public IList<StaticFile> StaticFiles { get; set; }

        public IList<VersionAndLineage> VersionedFiles { get; set; }
    }
}
