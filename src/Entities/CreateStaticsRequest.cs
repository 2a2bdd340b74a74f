/*
 * Request with the statics to create and relationships sent in the same call.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class CreateStaticsRequest : WipRequest
    {
        [JsonProperty("statics", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<Static> Statics { get; set; }

        /// <summary>
        /// Defaults to a fixed-size empty array, so assign a new collection instead of calling Add
        /// on it.
        /// </summary>
        [JsonProperty("relationships", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<Relationship> Relationships { get; set; } = new Relationship[] {};
    }
}
