/*
 * Request naming a starting folder URN and a path string; neither carries a JSON attribute.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class GetOrCreateFolderPathRequest : WipRequest
    {
        public string StartingFolderUrn
        {
            get;
            set;
        }


        public string Path
        {
            get;
            set;
        }
    }
}
