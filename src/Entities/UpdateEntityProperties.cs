using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Description of an entity to update.
    /// </summary>
    public class UpdateEntityProperties
    {
        /// <summary>
        /// URN of the node to update.
        /// </summary>
        [JsonProperty("nodeUrn", Required = Required.Always)]
        public string NodeUrn { get; set; }

        /// <summary>
        /// List of PropertyDescriptors to delete
        /// </summary>
        [JsonProperty("deleteProperties", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<PropertyDescriptor> DeleteProperties { get; set; }

        /// <summary>
        /// List of PropertyDescriptors to update with values.
        /// </summary>
        [JsonProperty("updateProperties", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, PropertyValue> UpdateProperties { get; set; }
    }
}
