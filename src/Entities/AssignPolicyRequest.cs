/*
 * Request naming one policy id and the collection of URNs it applies to.
 */
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class AssignPolicyRequest : WipRequest
    {
        public string PolicyId { get; set; }

        public ICollection<string> Urns { get; set; }
    }
}
