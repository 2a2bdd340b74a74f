// Stand-in for the maker's Autodesk.Extensions library: hashing, batching and the clock.
using System;
using System.Collections.Generic;

namespace Autodesk.Extensions.Comparison
{
    public static class HashCodeHelper
    {
        public static int GetHashCode(params int[] hashCodes)
        {
            unchecked
            {
                var hash = 17;
                foreach (var code in hashCodes) hash = hash * 31 + code;
                return hash;
            }
        }
    }
}

namespace Autodesk.Extensions.Collections
{
    public static class EnumerableExtensions
    {
        /// <summary>Splits the source into batches of at most size items, in order.</summary>
        public static IEnumerable<List<T>> Chunk<T>(this IEnumerable<T> source, int size)
        {
            Check.IsNotNull(source, nameof(source));
            Check.IsPositive(size, nameof(size));
            var batch = new List<T>(size);
            foreach (var item in source)
            {
                batch.Add(item);
                if (batch.Count == size)
                {
                    yield return batch;
                    batch = new List<T>(size);
                }
            }
            if (batch.Count > 0) yield return batch;
        }
    }
}

namespace Autodesk.Extensions.Mocking
{
    public interface ITime
    {
        DateTime GetCurrentDateTimeUtc();
    }

    public class SystemTime : ITime
    {
        public DateTime GetCurrentDateTimeUtc() => DateTime.UtcNow;
    }
}
