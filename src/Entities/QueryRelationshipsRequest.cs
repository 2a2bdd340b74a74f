namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The request for QueryRelationships.
    /// </summary>
    public class QueryRelationshipsRequest : WipRequest
    {
        /// <summary>
        /// The relationship query.
        /// </summary>
        public RelationshipQuery Query { get; set; }
    }
}
