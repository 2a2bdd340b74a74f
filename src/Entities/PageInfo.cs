/*
 * Paging data: limit and offset as ints plus next and previous URLs. Limit and Offset can't be
 * null, so they read as 0 when absent, while NextUrl and PrevUrl stay null.
 */
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class PageInfo
    {
        [JsonProperty("limit", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int Limit
        {
            get;
            set;
        }


        [JsonProperty("nextUrl", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string NextUrl
        {
            get;
            set;
        }


        [JsonProperty("prevUrl", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string PrevUrl
        {
            get;
            set;
        }


        [JsonProperty("offset", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int Offset
        {
            get;
            set;
        }
    }
}
