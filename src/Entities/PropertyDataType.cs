using Autodesk.Extensions.Json;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Vault property value type.
    /// </summary>
    public enum PropertyDataType
    {
        /// <summary>
        /// An unknown property value type.
        /// </summary>
        [JsonEnumString("UNSUPPORTED")]
        Unsupported,

        /// <summary>
        /// STRING property value type.
        /// </summary>
        [JsonEnumString("STRING")]
        String,

        /// <summary>
        /// DECIMAL property value type.
        /// </summary>
        [JsonEnumString("DECIMAL")]
        Decimal,

        /// <summary>
        /// INTEGER property value type.
        /// </summary>
        [JsonEnumString("INTEGER")]
        Integer,

        /// <summary>
        /// DATETIME property value type.
        /// </summary>
        [JsonEnumString("DATETIME")]
        DateTime,

        /// <summary>
        /// BOOLEAN property value type.
        /// </summary>
        [JsonEnumString("BOOLEAN")]
        Boolean,

    }
}
