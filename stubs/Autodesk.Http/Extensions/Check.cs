// Stand-in for the maker's Autodesk.Extensions library: argument checks.
using System;

namespace Autodesk.Extensions
{
    public static class Check
    {
        public static void IsNotNull<T>(T value, string name)
        {
            if (value == null) throw new ArgumentNullException(name);
        }

        public static void IsNotNullOrWhitespace(string value, string name)
        {
            IsNotNull(value, name);
            if (string.IsNullOrWhiteSpace(value)) throw new ArgumentException("Must not be empty or white space.", name);
        }

        public static void IsPositive(int value, string name)
        {
            if (value <= 0) throw new ArgumentOutOfRangeException(name, value, "Must be positive.");
        }

        public static void IsTrue(bool condition, string name)
        {
            if (!condition) throw new ArgumentException("Condition not met.", name);
        }
    }
}
