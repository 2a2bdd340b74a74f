// Stand-in for the maker's Autodesk.Extensions library: log event ids taken from enum members.
using System;
using Autodesk.Extensions;

namespace Autodesk.Extensions
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventIdAttribute : Attribute
    {
        public EventIdAttribute(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }

        public string Name { get; }
    }
}

namespace Autodesk.Extensions.Logging
{
    public static class EventIdEnum<T> where T : struct
    {
        /// <summary>The attribute's id plus the member's value, so members sharing a base id still differ.</summary>
        public static int GetId(T value)
            => (Enum<T>.GetAttribute<EventIdAttribute>(value)?.Id ?? 0) + Convert.ToInt32(value);

        public static string GetName(T value)
            => Enum<T>.GetAttribute<EventIdAttribute>(value)?.Name ?? value.ToString();
    }
}
