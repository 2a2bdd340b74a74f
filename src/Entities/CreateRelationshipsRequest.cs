/*
 * Request carrying the relationships to create.
 */
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class CreateRelationshipsRequest : WipRequest
    {
        public ICollection<Relationship> Relationships { get; set; }
    }
}
