using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Adds a version number to a titled node; null when the payload has none.
    /// </summary>
    public class VersionedNode : TitledNode
    {
        /// <summary>
        /// Version number of the file      
        /// </summary>
        [JsonProperty("versionNumber", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? VersionNumber { get; set; }
    }
}
