/*
 * Pairs a VersionedFile with a Lineage, read from the keys versionedFile and lineage. Either stays
 * null when its key is missing or null, and the class does not derive from WipRequest.
 */
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class GetVersionedFileInfo
    {
        [JsonProperty("versionedFile", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public VersionedFile VersionedFile
        {
            get;
            set;
        }


        [JsonProperty("lineage", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Lineage Lineage
        {
            get;
            set;
        }
    }
}
