/*
 * Created statics and relationships returned by the call; both fields are optional, so either may
 * be null when the JSON omits it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class CreateStaticsResponse
    {
        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Relationship> Relationships { get; set; }

        [JsonProperty("statics", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<Static> Statics { get; set; }
    }
}
