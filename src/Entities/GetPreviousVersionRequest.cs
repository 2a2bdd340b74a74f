/*
 * Request carrying a whole VersionedFile object rather than a URN string.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class GetPreviousVersionRequest : WipRequest
    {
        public VersionedFile CurrentVersion
        {
            get;
            set;
        }
    }
}
