/*
 * Request holding one JobId string, on top of WipRequest.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class GetJobRequest : WipRequest
    {
        public string JobId
        {
            get;
            set;
        }
    }
}
