/*
 * Request carrying the relationships to delete.
 */
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class DeleteRelationshipsRequest : WipRequest
    {
        public ICollection<Relationship> Relationships { get; set; }
    }
}
