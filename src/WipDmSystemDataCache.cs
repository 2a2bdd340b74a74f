using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Extensions.Mocking;
using Autodesk.WipDm.Client;
using Autodesk.WipDm.Client.Entities;

namespace Autodesk.WipDm.Client
{
    /// <summary>
    /// Holds system data for CacheLifetime and refreshes it under a single-writer lock; readers
    /// never block while a fresh value is held.
    /// </summary>
    public class WipDmSystemDataCache : IWipDmSystemDataCache, IDisposable
    {
        /// <summary>
        /// A singleton cached reference of the system data fetched / set
        /// </summary>
        private CachedSystemData unsafeCachedData;
        /// <summary>
        /// Writes go through Interlocked.Exchange so readers outside the lock always see a whole
        /// CachedSystemData object.
        /// </summary>
        private CachedSystemData CachedData
        {
            get => unsafeCachedData;
            set => Interlocked.Exchange(ref unsafeCachedData, value);
        }

        /// <summary>
        /// An internal cached value class which holds meta-data about the stored/cached information
        /// </summary>
        private class CachedSystemData
        {
            /// <summary>
            /// The timestamp of the last query for the instance/cached SystemData
            /// </summary>
            public DateTimeOffset LastQueryTime { get; set; }

            /// <summary>
            /// The cached system data
            /// </summary>
            public SystemData SystemData { get; set; }
        }

        private readonly SemaphoreSlim _writeSynchroniser = new SemaphoreSlim(1);
        private readonly IWipDmClient _wipDmClient;
        private readonly ITime _time;

        /// <summary>
        /// The period of time cached system data should remain valid before querying again
        /// Currently, we'll query at most once every 10hrs, since system data shouldn't change often.
        /// </summary>
        public static readonly TimeSpan CacheLifetime = TimeSpan.FromHours(10);

        /// <summary>
        /// System data cache constructor
        /// </summary>
        /// <param name="wipDmClient">A WIP client used for fetching system data</param>
        /// <param name="time">A time-service used for expiring the cache period</param>
        public WipDmSystemDataCache(IWipDmClient wipDmClient, ITime time)
        {
            Check.IsNotNull(wipDmClient, nameof(wipDmClient));
            Check.IsNotNull(time, nameof(time));
            _wipDmClient = wipDmClient;
            _time = time;
        }

        /// <summary>
        /// Disposes our underlying cache mechanisms
        /// </summary>
        public void Dispose() 
        {
            _writeSynchroniser.Dispose();
        }

        /// <summary>
        /// Gets the cached system data from the WIP servers
        /// </summary>
        /// <param name="ct">A cancellation token used to cancel the query for status information</param>
        /// <returns>The cached value if younger than CacheLifetime or a fresh value otherwise</returns>
        /// <exception cref="OperationCanceledException">On cancellation</exception>
        public async Task<SystemData> GetCachedSystemData(CancellationToken ct)
        {
            var currentCache = CachedData;
            // Fast path with no lock: the entry counts as stale once more than 10 hours have
            // passed since LastQueryTime, e.g. a 08:00 query expires after 18:00.
            if (currentCache == null || _time.GetCurrentDateTimeUtc() > currentCache.LastQueryTime.Add(CacheLifetime))
            {
                await _writeSynchroniser.WaitAsync(ct).ConfigureAwait(false);
                try
                {
                    // Checked again under the lock so callers that queued behind a refresh reuse
                    // its result instead of querying once more.
                    currentCache = CachedData;
                    if (currentCache == null || _time.GetCurrentDateTimeUtc() > currentCache.LastQueryTime.Add(CacheLifetime))
                    {
                        Http.Fluent.JsonResponse<SystemData> systemData;
                        try
                        {
                            systemData = await _wipDmClient.GetSystemData(ct).ConfigureAwait(false);
                        }
                        catch (Exception) when (currentCache != null)
                        {
                            // ignore failure to contact WIP/PIO to refresh status, we've previously cached this result and can return that
                            return currentCache.SystemData;
                        }

                        currentCache = new CachedSystemData
                        {
                            LastQueryTime = _time.GetCurrentDateTimeUtc(),
                            SystemData = systemData.Body
                        };
                        CachedData = currentCache;
                    }
                }
                finally
                {
                    // Released in finally so a throw or cancellation cannot leave later callers
                    // waiting forever.
                    _writeSynchroniser.Release();
                }
            }

            return currentCache.SystemData;
        }

        /// <summary>
        /// Immediately invalidates the cached value held by this WipDmSystemDataCache
        /// </summary>
        public void ClearCache()
        {
            // Setting null forces the next GetCachedSystemData call to query and to throw if that
            // query fails.
            CachedData = null;
        }
    }
}
