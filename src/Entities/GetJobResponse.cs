/*
 * Job status read from JSON: error, user id, four timestamps, job id, state and type. The
 * timestamps go through IsoDateTimeConverter into nullable DateTimeOffset values, and both enums
 * go through JsonEnumStringConverter. A missing field stays null, except JobState and JobType,
 * which are not nullable and keep the enum's zero value when their key is absent or null.
 */
using Autodesk.Extensions.Json.Converters;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Autodesk.WipDm.Client.Entities
{
    public class GetJobResponse
    {
        /// <summary>
        /// A WipDmError object; null when the JSON carries no error key.
        /// </summary>
        [JsonProperty("error", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public WipDmError Error
        {
            get;
            set;
        }


        [JsonProperty("userId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string UserId
        {
            get;
            set;
        }

        /// <summary>
        /// CreateTime, ReservedTime, EndTime and LastTouchedTime are each optional and null when
        /// absent. Nothing here checks one against another.
        /// </summary>
        [JsonProperty("createTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTimeOffset? CreateTime
        {
            get;
            set;
        }

        [JsonProperty("reservedTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTimeOffset? ReservedTime
        {
            get;
            set;
        }

        [JsonProperty("endTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTimeOffset? EndTime
        {
            get;
            set;
        }

        [JsonProperty("lastTouchedTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTimeOffset? LastTouchedTime
        {
            get;
            set;
        }

        [JsonProperty("id", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// The JSON key is state, not jobState. The type is written fully qualified because its
        /// name matches the property's name.
        /// </summary>
        [JsonProperty("state", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public Client.Entities.JobState JobState
        {
            get;
            set;
        }

        [JsonProperty("type", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public JobType JobType
        {
            get;
            set;
        }
    }
}
