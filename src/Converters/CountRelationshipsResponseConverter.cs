/*
 * Reads a JSON object whose property names are URNs and whose values are counts into a
 * CountRelationshipsResponse, adding one RelationshipCount per property. Writing is refused:
 * CanWrite is false, and WriteJson throws NotSupportedException if it is still called.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.WipDm.Client.Converters
{
    public class CountRelationshipsResponseConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var response = new Entities.CountRelationshipsResponse();
            // Each property keeps its order. For example, {"urnA": 3, "urnB": 0} adds two entries.
            // A value that Value<int>() cannot convert makes the read throw.
            foreach(var urnCount in JObject.Load(reader))
                response.RelationshipCounts.Add(new Entities.RelationshipCount() {Urn = urnCount.Key, Count = urnCount.Value.Value<int>()});
            return response;
        }

        /// <summary>
        /// This converter only reads JSON
        /// </summary>
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Entities.CountRelationshipsResponse);
        }
    }
}
