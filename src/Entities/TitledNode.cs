using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// A node with a title (usually a Folder or StaticFile). In WIP, all VersionedFiles
    /// are titled nodes, as well.
    /// </summary>
    public class TitledNode : Node
    {
        /// <summary>
        /// User-friendly name for the node.
        /// </summary>
        [JsonProperty("title", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// Associated feeds branch
        /// </summary>
        [JsonProperty("branchUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string BranchUrn { get; set; }
    }
}
