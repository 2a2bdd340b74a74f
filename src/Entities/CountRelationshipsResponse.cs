/*
 * Per-relationship counts read and written through CountRelationshipsResponseConverter; the list
 * starts empty rather than null.
 */
using System.Collections.Generic;
using Autodesk.WipDm.Client.Converters;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    [JsonConverter(typeof(CountRelationshipsResponseConverter))]
    public class CountRelationshipsResponse
    {
        public IList<RelationshipCount> RelationshipCounts { get; set; } = new List<RelationshipCount>();
    }
}
