using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;
using System;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// A Relationship between two files, folders or repeat assignments.
    /// </summary>
    public class Relationship : Entity
    {
        /// <summary>
        /// The type of relationship, such as assembly, or content.
        /// </summary>
        [JsonProperty("type", Required = Required.Always)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public RelationshipType Type { get; set; }
        
        /// <summary>
        /// Source node URN which forms this relationship.
        /// </summary>
        [JsonProperty("fromUrn", Required = Required.Always)]
        public string FromUrn { get; set; }

        /// <summary>
        /// Target node URN which forms this relationship.
        /// </summary>
        [JsonProperty("toUrn", Required = Required.Always)]
        public string ToUrn { get; set; }
        
        /// <summary>
        /// Whether the relationship is implicit, something that cannot be changed.
        /// </summary>
        [JsonProperty("implicit", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool Implicit { get; set; }

        /// <summary>
        /// Node urn to identify a source version of the relationship.
        /// </summary>
        [JsonProperty("sourceFromUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string SourceFromUrn { get; set; }

        /// <summary>
        /// Source to node urn.
        /// </summary>
        [JsonProperty("sourceToUrn", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string SourceToUrn { get; set; }

        /// <summary>
        /// Active depth of the relationship.
        /// </summary>
        [JsonProperty("activeDepth", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? ActiveDepth { get; set; }

        /// <summary>
        /// Rule set name of the relationship.
        /// </summary>
        [JsonProperty("ruleSetName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string RuleSetName { get; set; }

        /// <summary>
        /// String representation of the relationship.
        /// </summary>
        public override string ToString()
        {
            // This text has no escaping, so URNs containing " to " make the output ambiguous; use
            // it for logging only, never as a key or for parsing.
            return $"{this.FromUrn} to {this.ToUrn} of type {this.Type}";
        }
    }
}
