/*
 * Node adds to Entity a URN, a temporary URN, creation and last-modified times, the user id and
 * name for each, and two sortable name strings. Every property is optional and null-ignored, so an
 * absent JSON key leaves it null and null values are not written. The two timestamps go through
 * IsoDateTimeConverter into nullable DateTimeOffset values, which keep the offset from the text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Autodesk.WipDm.Client.Entities
{
    public class Node : Entity
    {
        [JsonProperty("urn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Urn
        {
            get;
            set;
        }


        /// <summary>
        /// Held separately from Urn; the class sets no rule about which of the two is present.
        /// </summary>
        [JsonProperty("tempUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string TempUrn
        {
            get;
            set;
        }


        [JsonProperty("createTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTimeOffset? CreateTime
        {
            get;
            set;
        }


        [JsonProperty("createUserId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string CreateUserId
        {
            get;
            set;
        }


        [JsonProperty("createUserName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string CreateUserName
        {
            get;
            set;
        }


        /// <summary>
        /// The lastModified fields mirror the create fields with a user id, a user name and a time,
        /// and each can be present without the others.
        /// </summary>
        [JsonProperty("lastModifiedUserId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string LastModifiedUserId
        {
            get;
            set;
        }


        [JsonProperty("lastModifiedUserName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string LastModifiedUserName
        {
            get;
            set;
        }


        [JsonProperty("lastModifiedTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTimeOffset? LastModifiedTime
        {
            get;
            set;
        }

        /// <summary>
        /// Plain strings, separate from the user name fields; nothing here derives them.
        /// </summary>
        [JsonProperty("createSortableName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string CreateSortableName
        {
            get;
            set;
        }

        [JsonProperty("lastModifiedSortableName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string LastModifiedSortableName
        {
            get;
            set;
        }
    }
}
