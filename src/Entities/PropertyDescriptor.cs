/*
 * Describes a property by name, data type and system flag, with value equality over all three; ==
 * and != route through Equals. All three JSON fields are Required.Always.
 */
using Autodesk.Extensions.Comparison;
using Autodesk.Extensions.Json.Converters;
using System;
using Newtonsoft.Json;

namespace Autodesk.WipDm.Client.Entities
{
    public class PropertyDescriptor : IEquatable<PropertyDescriptor>
    {
        /// <summary>
        /// Newtonsoft passes name and dataType through this constructor by parameter name. IsSystem
        /// stays false unless it is set afterwards.
        /// </summary>
        public PropertyDescriptor(string name, PropertyDataType dataType)
        {
            this.Name = name;
            this.DataType = dataType;
        }

        [JsonProperty("dataType", Required = Required.Always), JsonConverter(typeof(JsonEnumStringConverter))]
        public PropertyDataType DataType
        {
            get;
            set;
        }


        [JsonProperty("name", Required = Required.Always)]
        public string Name
        {
            get;
            set;
        }


        [JsonProperty("isSystem", Required = Required.Always)]
        public bool IsSystem
        {
            get;
            set;
        }


        public bool Equals(PropertyDescriptor other)
        {
            // The cast to object skips the overloaded ==, which calls Equals and would recurse.
            // Names compare ordinally, so case matters.
            return ((object)other != null) &&
                   DataType == other.DataType &&
                   string.Equals(Name, other.Name) &&
                   Equals(IsSystem, other.IsSystem);
        }


        public override bool Equals(object obj)
        {
            var other = obj as PropertyDescriptor;

            return ((other != null) && Equals(other));
        }


        public static bool operator ==(PropertyDescriptor left, PropertyDescriptor right)
        {
            // This check runs before left.Equals, which would throw on null. null == null is true,
            // null == x is false, and x == null ends in Equals returning false.
            if (((object)left) == null)
                return (((object)right) == null);

            return left.Equals(right);
        }


        public static bool operator !=(PropertyDescriptor left, PropertyDescriptor right)
        {
            return !(left == right);
        }


        public override int GetHashCode()
        {
            // Name.GetHashCode throws on a null Name, so Name must be set before hashing.
            return HashCodeHelper.GetHashCode(
                DataType.GetHashCode(),
                Name.GetHashCode(),
                IsSystem.GetHashCode());
        }


        public override string ToString()
        {
            // IsSystem is left out of the text.
            return string.Format("Name '{0}' DataType '{1}'", Name, DataType);
        }
    }
}
