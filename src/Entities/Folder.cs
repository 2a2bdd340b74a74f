/*
 * Folder adds folder fields to TitledNode, and Newtonsoft.Json reads and writes it as JSON. Every
 * field is optional (Required.Default) and nullable. NullValueHandling.Ignore leaves null values
 * out of the output, and a missing or null key leaves the property null on input, so callers must
 * read null as not supplied.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace Autodesk.WipDm.Client.Entities
{
    public class Folder : TitledNode
    {
        /// <summary>
        /// Nullable bool, so null (not sent) stays distinct from an explicit false.
        /// </summary>
        [JsonProperty("inheritParentSecurity", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool? InheritParentSecurity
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


        [JsonProperty("objectCount", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public long? ObjectCount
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


        [JsonProperty("name", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Name
        {
            get;
            set;

        }


        [JsonProperty("path", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Path
        {
            get;
            set;

        }


        [JsonProperty("containerType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ContainerType
        {
            get;
            set;
        }


        /// <summary>
        /// IsoDateTimeConverter reads and writes the ISO 8601 text form, and DateTimeOffset keeps
        /// the offset that the text carries.
        /// </summary>
        [JsonProperty("lastModifiedTimeRollup", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTimeOffset? LastModifiedTimeRollup
        {
            get;
            set;
        }
    }
}
