// Stand-in for the maker's Autodesk.Extensions library: enum members read through their attributes.
using System;
using System.Reflection;

namespace Autodesk.Extensions
{
    /// <summary>An attribute that gives an enum member a text.</summary>
    public interface IStringAttribute
    {
        string Value { get; }
    }

    public static class Enum<T> where T : struct
    {
        /// <summary>The text of TAttribute on the member, or the member's name where it has none.</summary>
        public static string ToString<TAttribute>(T value) where TAttribute : Attribute, IStringAttribute
            => GetAttribute<TAttribute>(value)?.Value ?? value.ToString();

        public static TAttribute GetAttribute<TAttribute>(T value) where TAttribute : Attribute
            => typeof(T).GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static)?.GetCustomAttribute<TAttribute>();
    }
}
