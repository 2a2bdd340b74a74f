/*
 * Request describing a folder copy: the source folder URN, a target URN, and a new name and title.
 */
namespace Autodesk.WipDm.Client.Entities
{
    public class CopyFolderRequest : WipRequest
    {
        public string SourceFolderUrn { get; set; }
        public string TargetUrn { get; set; }
        public string NewName { get; set; }
        public string NewTitle { get; set; }
    }
}
