// Stand-in for the maker's Autodesk.Extensions library: an optional value.
using System;

namespace Autodesk.Extensions
{
    public struct Maybe<T>
    {
        private readonly T _value;

        public Maybe(T value)
        {
            _value = value;
            HasValue = value != null;
        }

        public bool HasValue { get; }

        public T Value => HasValue ? _value : throw new InvalidOperationException("The Maybe is empty.");

        public static implicit operator Maybe<T>(T value) => new Maybe<T>(value);
    }
}
