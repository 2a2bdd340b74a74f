namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The request for RenameEntity.
    /// </summary>
    public class RenameEntityRequest : WipRequest
    {
        /// <summary>
        /// URN of the entity to rename.
        /// </summary>
        public string Urn { get; set; }

        /// <summary>
        /// New name for the entity.
        /// </summary>
        public string NewName { get; set; }

        /// <summary>
        /// New title for the entity.
        /// </summary>
        public string NewTitle { get; set; }

        /// <summary>
        /// New title for the lineage of the entity.
        /// </summary>
        public string NewLineageTitle { get; set; }
    }
}
