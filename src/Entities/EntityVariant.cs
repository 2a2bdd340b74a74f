/*
 * One variant of an entity: a branch name plus a versioned file, static file or folder payload,
 * each optional and omitted from the JSON when null.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.WipDm.Client.Entities
{
    public class EntityVariant
    {
        /// <summary>
        /// Nothing in this class limits a variant to one payload, so several may be set at once.
        /// </summary>
        [JsonProperty("branch", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Branch { get; set; }

        [JsonProperty("versionedFile", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public VersionAndLineage VersionedFile { get; set; }

        [JsonProperty("staticFile", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public StaticFile StaticFile { get; set; }

        [JsonProperty("folder", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Folder Folder { get; set; }
    }
}
