/*
 * Request for a folder's contents. IncludeHidden, Offset and Limit are nullable, so each can stay
 * unset instead of holding false or 0.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class GetFolderContentsRequest : WipRequest
    {
        public string Urn
        {
            get;
            set;
        }


        public bool? IncludeHidden
        {
            get;
            set;
        }


        public int? Offset
        {
            get;
            set;
        }


        public int? Limit
        {
            get;
            set;
        }
    }
}
