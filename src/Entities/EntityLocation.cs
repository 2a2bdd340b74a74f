/*
 * Pairs an entity URN, read from the JSON field urn, with its path; both fields are required.
 */
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class EntityLocation
    {
        [JsonProperty("urn", Required = Required.Always)]
        public string EntityUrn { get; set; }

        [JsonProperty("path", Required = Required.Always)]
        public string Path { get; set; }
    }
}
