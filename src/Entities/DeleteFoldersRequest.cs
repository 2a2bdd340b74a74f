/*
 * Request listing the folder URNs to delete as a set, with optional force and cascade flags.
 */
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class DeleteFoldersRequest : WipRequest
    {
        public HashSet<string> FolderUrns { get; set; }

        public bool? ForceDelete { get; set; }

        public bool? CascadeDelete { get; set; }
    }
}
