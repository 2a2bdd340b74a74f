using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The request for UpdateEntitiesProperties. WIP users are restricted to updating
    /// properties for Folder, Lineage, Static, StaticFile, and VersionedFile.
    /// </summary>
    public class UpdateEntitiesPropertiesRequest : WipRequest
    {
        /// <summary>
        /// Entire collection of entities to update.
        /// </summary>
        public ICollection<UpdateEntityProperties> EntitiesForUpdate { get; set; }
    }
}
