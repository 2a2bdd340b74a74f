/*
 * Lists job states as JsonEnumString values. Unsupported is first, so it is the default zero
 * value.
 */
using Autodesk.Extensions.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public enum JobState
    {

        [JsonEnumString("UNSUPPORTED")]
        Unsupported,

        [JsonEnumString("AVAILABLE")]
        Available,

        [JsonEnumString("RESERVED")]
        Reserved,

        [JsonEnumString("FAILED")]
        Failed,

    }
}
