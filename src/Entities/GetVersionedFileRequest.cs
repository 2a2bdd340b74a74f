/*
 * Request holding a single versioned file Urn, on top of WipRequest.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class GetVersionedFileRequest : WipRequest
    {
        public string Urn
        {
            get;
            set;
        }
    }
}
