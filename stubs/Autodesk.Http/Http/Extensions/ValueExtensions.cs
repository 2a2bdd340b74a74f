// Stand-in for the maker's Autodesk.Http library: how header and query values are written.
using System;
using System.Globalization;

namespace Autodesk.Http.Extensions
{
    public static class ValueExtensions
    {
        /// <summary>A bool as true or false, a number in the invariant culture, anything else by ToString.</summary>
        public static string ToInvariantString(this object value)
        {
            switch (value)
            {
                case null: return null;
                case bool flag: return flag ? "true" : "false";
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }
    }
}
