namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The request for QueryRelationshipsLight.
    /// </summary>
    public class QueryRelationshipsLightRequest : WipRequest
    {
        /// <summary>
        /// The relationship query.
        /// </summary>
        public RelationshipQuery Query { get; set; }
    }
}
