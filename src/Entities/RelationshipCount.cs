using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// The count of relationships for a given URN.
    /// </summary>
    public class RelationshipCount
    {
        /// <summary>
        /// URN of node in relationship query.
        /// </summary>
        public string Urn { get; set; }

        /// <summary>
        /// Relationship count for the specified URN.
        /// </summary>
        public int Count { get; set; }
    }
}
