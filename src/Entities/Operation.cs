/*
 * One operation entry: an Action value through JsonEnumStringConverter, a Suppress flag and
 * string-to-string parameters. Action and Suppress are value types, so when absent they keep their
 * zero value and false.
 */
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    public class Operation
    {
        [JsonProperty("action", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public Action Action
        {
            get;
            set;
        }


        [JsonProperty("suppress", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool Suppress
        {
            get;
            set;
        }


        /// <summary>
        /// Null when the parameters key is absent, so check before reading keys.
        /// </summary>
        [JsonProperty("parameters", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> Parameters
        {
            get;
            set;
        }
    }
}
