using Autodesk.Extensions.Comparison;
using Autodesk.Extensions.Json.Converters;
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace Autodesk.WipDm.Client.Entities
{
    /// <summary>
    /// Value of a WIP property.
    /// </summary>
    public class PropertyValue : IEquatable<PropertyValue>
    {
        /// <summary>
        /// Required for deserialization.
        /// </summary>
        public PropertyValue() {}

        /// <summary>
        /// Constructs a PropertyValue with the specified string value.
        /// </summary>
        /// <param name="val">The value of the property.</param>
        public PropertyValue(string val)
        {
            // The string value is stored as given, so a null string gives a null Value, which
            // fails serialization because "value" is required.
            this.Value = val;
            this.DataType = PropertyDataType.String;
        }

        /// <summary>
        /// Constructs a PropertyValue with the specified integer value.
        /// </summary>
        /// <param name="val">The value of the property.</param>
        public PropertyValue(int val)
        {
            // Invariant culture keeps the wire text free of locale formatting, so 1234 is always
            // sent as "1234" and never "1,234".
            this.Value = val.ToString(CultureInfo.InvariantCulture);
            this.DataType = PropertyDataType.Integer;
        }

        /// <summary>
        /// Constructs a PropertyValue with the specified boolean value.
        /// </summary>
        /// <param name="val">The value of the property.</param>
        public PropertyValue(bool val)
        {
            // bool.ToString ignores culture and gives "True" or "False" with a capital letter, so
            // the stored text is "True" rather than "true".
            this.Value = val.ToString();
            this.DataType = PropertyDataType.Boolean;
        }

        /// <summary>
        /// Constructs a PropertyValue with the specified decimal value.
        /// </summary>
        /// <param name="val">The value of the property.</param>
        public PropertyValue(decimal val)
        {
            // Invariant culture fixes the decimal separator as a dot, so 2.5m becomes "2.5" on
            // every machine; trailing zeros are kept, so 2.50m becomes "2.50".
            this.Value = val.ToString(CultureInfo.InvariantCulture);
            this.DataType = PropertyDataType.Decimal;
        }

        /// <summary>
        /// The data type of the property. If dataType is UNDEFINED and a value
        /// is provided, it will be set by WIP to the appropriate value.
        /// </summary>
        [JsonProperty("dataType", Required = Required.Always)]
        [JsonConverter(typeof(JsonEnumStringConverter))]
        public PropertyDataType DataType { get; set; }

        /// <summary>
        /// Value of the property, as a string. For multi-value properties,
        /// this is a CSV-delimited string.
        /// </summary>
        [JsonProperty("value", Required = Required.Always)]
        public string Value { get; set; }

        /// <summary>
        /// Method to check equality of PropertyValue objects
        /// </summary>
        /// <param name="other">A different PropertyValue object to compare to.</param>
        /// <returns>True if all the properties are the same.</returns>
        public bool Equals(PropertyValue other)
        {
            if (other == null)
            {
                return false;
            }

            // Value is compared ordinally and case-sensitively, so "True" and "true" are unequal
            // even under the same DataType.
            return this.DataType == other.DataType && string.Equals(this.Value, other.Value);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return obj is PropertyValue && this.Equals((PropertyValue)obj);
        }

        /// <inheritdoc/>
        public static bool operator ==(PropertyValue left, PropertyValue right)
        {
            // A null check here keeps the == operator from calling Equals on a null left operand;
            // two nulls compare equal.
            if (left is null)
            {
                return right is null;
            }

            return left.Equals(right);
        }

        /// <inheritdoc/>
        public static bool operator !=(PropertyValue left, PropertyValue right)
        {
            return !(left == right);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // A null Value hashes as 1, so every instance with the same DataType and a null Value
            // lands in one bucket, which matches Equals treating two null Values as equal.
            return HashCodeHelper.GetHashCode(
                this.DataType.GetHashCode(),
                this.Value?.GetHashCode() ?? 1);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return $"DataType '{this.DataType}' Value '{this.Value}'";
        }
    }
}
