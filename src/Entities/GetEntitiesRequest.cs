/*
 * Request naming entities by URN; the HashSet keeps each URN once.
 */
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class GetEntitiesRequest : WipRequest
    {
        public HashSet<string> Urns
        {
            get;
            set;
        }
    }
}
