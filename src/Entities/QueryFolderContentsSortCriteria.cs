using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Sort criteria for query folder contents.
    /// </summary>
    public class QueryFolderContentsSortCriteria
    {
        
        /// <summary>
        /// Property to sort against
        /// </summary>
        [JsonProperty("property", Required = Required.Always)]
        public PropertyDescriptor Property { get; set; }

        /// <summary>
        /// Direction to sort: ascending (ASC), descending (DESC), or alphanumerically (ALPHANUM).
        /// </summary>
        [JsonProperty("direction", Required = Required.Always)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public SortDirection SortDirection { get; set; }
    }
}
