// Stand-in for the maker's Autodesk.Extensions.Json library: enums written and read by their text.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using Newtonsoft.Json;

namespace Autodesk.Extensions.Json
{
    [AttributeUsage(AttributeTargets.Field)]
    public class JsonEnumStringAttribute : Attribute, IStringAttribute
    {
        public JsonEnumStringAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}

namespace Autodesk.Extensions.Json.Converters
{
    /// <summary>
    /// Writes an enum, or a nullable one, as the text of its member's JsonEnumString attribute and
    /// reads it back; a text that no member carries reads as the enum's default member.
    /// </summary>
    public class JsonEnumStringConverter : JsonConverter
    {
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> Fields = new ConcurrentDictionary<Type, FieldInfo[]>();

        public override bool CanConvert(Type objectType) => (Nullable.GetUnderlyingType(objectType) ?? objectType).IsEnum;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            var name = value.ToString();
            foreach (var field in GetFields(value.GetType()))
            {
                if (field.Name == name)
                {
                    writer.WriteValue(field.GetCustomAttribute<JsonEnumStringAttribute>()?.Value ?? name);
                    return;
                }
            }
            writer.WriteValue(name);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var underlying = Nullable.GetUnderlyingType(objectType);
            var enumType = underlying ?? objectType;
            if (reader.TokenType == JsonToken.Null)
            {
                return underlying != null ? null : Activator.CreateInstance(enumType);
            }
            var text = reader.Value?.ToString();
            foreach (var field in GetFields(enumType))
            {
                if (field.GetCustomAttribute<JsonEnumStringAttribute>()?.Value == text)
                {
                    return field.GetValue(null);
                }
            }
            return Activator.CreateInstance(enumType);
        }

        private static FieldInfo[] GetFields(Type enumType) =>
            Fields.GetOrAdd(enumType, t => t.GetFields(BindingFlags.Public | BindingFlags.Static));
    }
}
