using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The request for UpdateRelationships.
    /// </summary>
    public class UpdateRelationshipsRequest : WipRequest
    {
        /// <summary>
        /// The collection of relationships to insert/delete.
        /// </summary>
        public ICollection<Relationship> Relationships { get; set; }
    }
}
