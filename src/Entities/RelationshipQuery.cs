using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Query to return relationships
    /// </summary>
    public class RelationshipQuery
    {
        /// <summary>
        /// Algorithm to use when running the query, ATTRIBUTED or LIST_THEN_VERIFY
        /// </summary>
        [JsonProperty("algorithm", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public RelationshipQueryAlgorithm? Algorithm { get; set; }

        /// <summary>
        /// Direction over which to return matching relationships.
        /// </summary>
        [JsonProperty("direction", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public RelationshipQueryDirection? Direction { get; set; }

        /// <summary>
        /// ISO 8601 timestamp for when to query relationships.
        /// For example, '2012-10-30T06:31:40.000Z'. If blank, the query will be processed as of the current time
        /// </summary>
        [JsonProperty("historicalTime", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string HistoricalTime { get; set; }

        /// <summary>
        /// How many levels of recursion on which to query relationships.
        /// A value of -1 will result in unlimited recursion
        /// </summary>
        [JsonProperty("recursion", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int Recursion { get; set; }

        /// <summary>
        /// Hash set of starting node URNs from which to build the query.
        /// </summary>
        [JsonProperty("startNodeUrns", Required = Required.Always)]
        public HashSet<string> StartNodeUrns { get; set; }

        /// <summary>
        /// The types of relationships to return with the query.
        /// </summary>
        [JsonProperty("relationshipTypes", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, ItemConverterType = typeof(JsonEnumStringConverter))]
        public IEnumerable<RelationshipType> RelationshipTypes { get; set; } = new RelationshipType[0];

        /// <summary>
        /// Entity types to return in the query.
        /// </summary>
        [JsonProperty("entityTypes", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, ItemConverterType = typeof(JsonEnumStringConverter))]
        public IEnumerable<EntityType> EntityTypes { get; set; } = new EntityType[0];
    }
}
