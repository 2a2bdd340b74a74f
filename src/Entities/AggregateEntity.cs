/*
 * Pairs one entity URN with its list of operations; deserializing JSON that lacks either field, or
 * has it as null, throws.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class AggregateEntity
    {
        [JsonProperty("entityUrn", Required = Required.Always)]
        public string EntityUrn { get; set; }

        [JsonProperty("operations", Required = Required.Always)]
        public ICollection<Operation> Operations { get; set; }
    }
}
