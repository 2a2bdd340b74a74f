/*
 * Error record with a URN, message, error code string and numeric HTTP code. It sets no Required
 * or NullValueHandling, so the serializer's defaults apply, and a missing httpErrorCode reads as
 * 0.
 */
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class PartialError
    {
        [JsonProperty("urn")]
        public string Urn
        {
            get;
            set;
        }


        [JsonProperty("message")]
        public string Message
        {
            get;
            set;
        }


        [JsonProperty("errorCode")]
        public string ErrorCode
        {
            get;
            set;
        }


        [JsonProperty("httpErrorCode")]
        public int HttpErrorCode
        {
            get;
            set;
        }
    }
}
