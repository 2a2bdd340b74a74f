using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Filter criteria for query on folder contents
    /// </summary>
    public class QueryFolderContentsFilterCriteria
    {
        /// <summary>
        /// Operator to use in the query
        /// </summary>
        [JsonProperty("operator", Required = Required.Always)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public QueryFolderContentsOperator Operator { get; set; }
        
        /// <summary>
        /// Property to query against
        /// </summary>
        [JsonProperty("property", Required = Required.Always)]
        public PropertyDescriptor Property { get; set; }

        /// <summary>
        /// Value to use in the query.
        /// If the URN is '/folders/root' or the query is a relationship query, these parameters apply:
        /// Supported properties: type, state, name, title, ext, fileSize, userId, createTime, updateTime.
        /// Supported operators: EQ, GT, GE, GW, IN, LE, LT.
        /// If the URN is something else, these parameters apply:
        /// Supported properties: state, name, title, ext, fileSize, userId, createTime, updateTime
        /// Supported operators: EQ, GT, GE, LE, LT
        /// Note: GW and IN operators are not supported by non-relationship queries.
        /// </summary>
        [JsonProperty("value", Required = Required.Always)]
        public string Value { get; set; }
    }
}
