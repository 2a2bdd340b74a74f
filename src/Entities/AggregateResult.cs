/*
 * Per-entity result entry with a status, the entity URN, the operation and any API error, all
 * optional and left out of the JSON when null.
 */
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class AggregateResult
    {
        /// <summary>
        /// Status is a non-nullable enum, so when the JSON has no status field it keeps the enum's
        /// default value instead of becoming null.
        /// </summary>
        [JsonProperty("status", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public Status Status { get; set; }

        [JsonProperty("entityUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string EntityUrn { get; set; }

        [JsonProperty("operation", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Operation Operation { get; set; }

        [JsonProperty("apiError", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ApiError ApiError { get; set; }
    }
}
