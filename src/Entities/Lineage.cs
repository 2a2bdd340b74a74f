/*
 * Lineage adds to TitledNode a payload string, the tip version URN, the parent folder URN, a
 * hidden flag and reservation details, each mapped to its own JSON key. Except for ReservedTime,
 * each field is optional and left out of output when null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Autodesk.WipDm.Client.Entities
{
    public class Lineage : TitledNode
    {
        /// <summary>
        /// Held as a raw string; this class does not parse its contents.
        /// </summary>
        [JsonProperty("xdioPayload", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string XdioPayload
        {
            get;
            set;
        }


        [JsonProperty("tipVersionUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string TipVersionUrn
        {
            get;
            set;
        }


        [JsonProperty("parentFolderUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ParentFolderUrn
        {
            get;
            set;
        }


        [JsonProperty("hidden", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool? Hidden
        {
            get;
            set;
        }


        [JsonProperty("reserved", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool? Reserved
        {
            get;
            set;
        }


        /// <summary>
        /// Sets neither Required nor NullValueHandling, so a null value follows the serializer's
        /// own null handling instead of being skipped like the fields around it.
        /// IsoDateTimeConverter handles the text form.
        /// </summary>
        [JsonProperty("reservedTime")]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTimeOffset? ReservedTime
        {
            get;
            set;
        }


        [JsonProperty("reservedUserId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ReservedUserId
        {
            get;
            set;
        }


        [JsonProperty("reservedUserName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ReservedUserName
        {
            get;
            set;
        }
    }
}
