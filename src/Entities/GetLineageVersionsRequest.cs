/*
 * Request for a lineage's versions with optional paging and a SortDirection. All three options are
 * nullable, so each can stay unset.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class GetLineageVersionsRequest : WipRequest
    {
        public string Urn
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


        public SortDirection? Sort
        {
            get;
            set;
        }
    }
}
