/*
 * Request holding the single folder Urn, on top of WipRequest.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class GetFolderRequest : WipRequest
    {
        public string Urn
        {
            get;
            set;
        }
    }
}
