/*
 * Request wrapping a single relationship-count query.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class CountRelationshipsRequest : WipRequest
    {
        public CountRelationships Query { get; set; }
    }
}
