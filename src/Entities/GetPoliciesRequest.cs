/*
 * Request holding a single Urn, on top of WipRequest.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class GetPoliciesRequest : WipRequest
    {
        public string Urn
        {
            get;
            set;
        }
    }
}
