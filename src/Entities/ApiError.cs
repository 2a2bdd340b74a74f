/*
 * Error details held as three optional strings (code, class and message); each stays null when its
 * JSON field is absent and is omitted on serialization when null.
 */
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class ApiError
    {
        [JsonProperty("errorCode", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorCode { get; set; }

        [JsonProperty("errorClass", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorClass { get; set; }

        [JsonProperty("message", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }
    }

}
