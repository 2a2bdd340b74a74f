/*
 * Request holding a single lineage Urn, on top of WipRequest.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class GetLineageRequest : WipRequest
    {
        public string Urn
        {
            get;
            set;
        }
    }
}
