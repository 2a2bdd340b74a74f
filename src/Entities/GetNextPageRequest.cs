/*
 * Request holding one PageUrl string, on top of WipRequest.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class GetNextPageRequest : WipRequest
    {
        public string PageUrl
        {
            get;
            set;
        }
    }
}
