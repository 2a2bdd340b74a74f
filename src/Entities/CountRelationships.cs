/*
 * Relationship-count query body made of required start node URNs plus algorithm, direction,
 * relationship-type and entity-type filters, with enum values passed through
 * JsonEnumStringConverter.
 */
using System.Collections.Generic;
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class CountRelationships
    {
        /// <summary>
        /// Nullable, so an unset algorithm is left out of the JSON rather than sent as the enum's
        /// default value.
        /// </summary>
        [JsonProperty("algorithm", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public RelationshipQueryAlgorithm? Algorithm { get; set; }

        [JsonProperty("direction", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public RelationshipQueryDirection? Direction { get; set; }

        /// <summary>
        /// A set, so duplicate start URNs collapse to one entry; the field must be present and
        /// non-null when deserializing.
        /// </summary>
        [JsonProperty("startNodeUrns", Required = Required.Always)]
        public HashSet<string> StartNodeUrns { get; set; }

        /// <summary>
        /// Defaults to an empty array, so it serializes as [] unless set to null, which drops it
        /// from the JSON.
        /// </summary>
        [JsonProperty("relationshipTypes", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, ItemConverterType = typeof(JsonEnumStringConverter))]
        public IEnumerable<RelationshipType> RelationshipTypes { get; set; } = new RelationshipType[] {};

        [JsonProperty("entityTypes", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, ItemConverterType = typeof(JsonEnumStringConverter))]
        public IEnumerable<EntityType> EntityTypes { get; set; } = new EntityType[] {};
    }
}
