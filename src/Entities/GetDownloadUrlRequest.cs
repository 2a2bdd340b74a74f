/*
 * Download URL parameters on top of WipRequest. Only Access carries a JSON attribute,
 * JsonEnumStringConverter, and its nullable type lets it stay unset.
 */
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class GetDownloadUrlRequest : WipRequest
    {
        public string Urn
        {
            get;
            set;
        }


        public string FileName
        {
            get;
            set;
        }


        public string ContentType
        {
            get;
            set;
        }


        /// <summary>
        /// Inline and SingleUse are strings, not bools, so they hold text as given.
        /// </summary>
        public string Inline
        {
            get;
            set;
        }


        /// <summary>
        /// Expiration is a non-nullable int, so it is 0 unless set.
        /// </summary>
        public int Expiration
        {
            get;
            set;
        }


        public string SingleUse
        {
            get;
            set;
        }


        [JsonConverter(typeof(JsonEnumStringConverter))]
        public UrlAccess? Access
        {
            get;
            set;
        }
    }
}
