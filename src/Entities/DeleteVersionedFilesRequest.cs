/*
 * Request listing the versioned file URNs to delete as a set, with an optional force flag.
 */
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class DeleteVersionedFilesRequest : WipRequest
    {
        public HashSet<string> VersionedFileUrns { get; set; }

        public bool? ForceDelete { get; set; }
    }
}
