/*
 * Request listing the static URNs to delete as a set, with an optional force flag.
 */
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class DeleteStaticsRequest : WipRequest
    {
        public HashSet<string> StaticUrns { get; set; }

        public bool? ForceDelete { get; set; }
    }
}
