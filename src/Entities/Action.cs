/*
 * Lists the actions, each mapped by JsonEnumString to its upper snake case JSON string.
 * Unsupported is first, so it is the enum's default value zero.
 */
using Autodesk.Extensions.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public enum Action
    {

        [JsonEnumString("UNSUPPORTED")]
        Unsupported,

        [JsonEnumString("SET_CONTENT_AVAILABLE")]
        SetContentAvailable,

        [JsonEnumString("SET_HIDDEN")]
        SetHidden,

        [JsonEnumString("TRANSLATE")]
        Translate,

        [JsonEnumString("GENERATE_VIEWABLES")]
        GenerateViewables,

        [JsonEnumString("NOTIFY")]
        Notify,

        [JsonEnumString("DEFAULTS")]
        Defaults,

    }
}
