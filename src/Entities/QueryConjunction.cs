/*
 * Lists the AND and OR conjunctions that join query clauses, with Unsupported as the default.
 */
using Autodesk.Extensions.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public enum QueryConjunction
    {

        [JsonEnumString("UNSUPPORTED")]
        Unsupported,

        [JsonEnumString("AND")]
        And,

        [JsonEnumString("OR")]
        Or,

    }
}
