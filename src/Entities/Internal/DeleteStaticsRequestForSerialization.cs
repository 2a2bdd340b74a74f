/*
 * Builds the JSON body for a statics delete request. The statics list is required, and forceDelete
 * is dropped from the output when null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities.Internal
{
    public class DeleteStaticsRequestForSerialization : WipRequest
    {
        [JsonProperty("statics", Required = Required.Always)]
        public IEnumerable<Static> Statics { get; set; }

        [JsonProperty("forceDelete", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool? ForceDelete { get; set; }
    }
}
