/*
 * Request for the relationships of one Urn. Direction is nullable, so it can stay unset, and it
 * goes through JsonEnumStringConverter.
 */
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class GetRelationshipsRequest : WipRequest
    {
        public string Urn
        {
            get;
            set;
        }


        [JsonConverter(typeof(JsonEnumStringConverter))]
        public RelationshipQueryDirection? Direction
        {
            get;
            set;
        }
    }
}
