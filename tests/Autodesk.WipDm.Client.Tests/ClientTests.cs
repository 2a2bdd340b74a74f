/*
 * Tests how the client is wired to a shared StandIn fixture. A three-legged setup asks its desktop
 * token provider for a new token on each request. Argument checks throw before any request is
 * recorded. The system-data cache serves one response for its lifetime, fetches again after it,
 * keeps its last value when a refresh fails, and fails once it has been cleared. The cache test
 * builds its own StandIn and a settable ITime, so the lifetime can be crossed without waiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.Extensions.Mocking;
using Autodesk.Http.OAuth;
using Autodesk.WipDm.Client.Entities;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Autodesk.WipDm.Client.Tests
{
    public class ClientTests : IClassFixture<StandIn>
    {
        private readonly StandIn _service;

        public ClientTests(StandIn service)
        {
            _service = service;
        }

        /// <summary>
        /// ITime whose current time is a settable property, so a test moves time forward by
        /// assigning Now; the starting value only matters as the base for the offsets added to it.
        /// </summary>
        private class Clock : ITime
        {
            public DateTime Now { get; set; } = new DateTime(2026, 12, 1, 8, 0, 0, DateTimeKind.Utc);

            public DateTime GetCurrentDateTimeUtc() => Now;
        }

        [Fact]
        public async Task The_three_legged_token_reaches_each_request()
        {
            // Counts provider calls; the pre-increment makes the first token token-1 and the
            // second token-2, so the assertion shows each request asked for its own token.
            var tokens = 0;
            var services = new ServiceCollection();
            services.AddLogging();
            services.Configure<WipDmThreeLeggedOptions>(o =>
            {
                o.RestClientOptions.BaseUrl = _service.BaseUrl;
                o.RestClientOptions.Authorization = new AuthorizationOptions();
                o.DesktopTokenProvider = _ => Task.FromResult("token-" + ++tokens);
                // Invalidation does nothing here, because the test only checks which token each
                // request carried.
                o.DesktopTokenInvalidate = () => { };
            });
            services.AddWipDmClientThreeLegged();
            var client = services.BuildServiceProvider().GetRequiredService<IWipDmClient>();

            await client.GetSystemData();
            await client.GetSystemData();

            // Keeping only /system requests that carry an Authorization header leaves out other
            // recorded traffic, so the two calls above are compared in order.
            Assert.Equal(new[] { "Bearer token-1", "Bearer token-2" },
                _service.Requests.Where(r => r.Path == "/system" && r.Authorization.Length > 0).Select(r => r.Authorization));
        }

        [Fact]
        public async Task Calls_refuse_a_missing_request_or_member_before_anything_is_sent()
        {
            var client = _service.Provider().GetRequiredService<IWipDmClient>();
            // Snapshot of the recorded request count; the last assertion compares against it to
            // show every argument check fired before anything was sent.
            var sent = _service.Requests.Count;

            await Assert.ThrowsAsync<ArgumentNullException>(() => client.GetFolder(null));
            // ParamName names the missing member, Urn, rather than the request argument itself.
            Assert.Equal("Urn", (await Assert.ThrowsAsync<ArgumentNullException>(() => client.GetLineage(new GetLineageRequest()))).ParamName);
            // An empty FolderUrns set is refused as out of range on its Count, not as null.
            Assert.Equal("Count", (await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() =>
                client.DeleteFolders(new DeleteFoldersRequest { FolderUrns = new HashSet<string>() }))).ParamName);
            // A PageUrl of only whitespace is refused as a plain ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => client.GetFolderContentsPage(new GetNextPageRequest { PageUrl = " " }));

            Assert.Equal(sent, _service.Requests.Count);
        }

        [Fact]
        public async Task System_data_is_cached_for_ten_hours_and_kept_when_a_refresh_fails()
        {
            // A private StandIn, initialized and disposed here, so its /system count starts from
            // zero and shutting it down leaves the shared fixture alone.
            var service = new StandIn();
            await service.InitializeAsync();
            var clock = new Clock();
            // Registering the Clock as ITime makes the cache read the time from it.
            var cache = service.Provider(s => s.AddSingleton<ITime>(clock)).GetRequiredService<IWipDmSystemDataCache>();

            var first = await cache.GetCachedSystemData();
            // Moving forward by exactly CacheLifetime still returns the same object, so expiry
            // needs time strictly past the lifetime; the extra second below forces a second GET.
            clock.Now = clock.Now.Add(WipDmSystemDataCache.CacheLifetime);
            Assert.Same(first, await cache.GetCachedSystemData());
            Assert.Equal((50, 1), (first.MaxObjectLimit, service.Count("GET", "/system")));

            clock.Now = clock.Now.AddSeconds(1);
            var second = await cache.GetCachedSystemData();
            Assert.NotSame(first, second);
            Assert.Equal(2, service.Count("GET", "/system"));

            // With the service disposed, the refresh forced by the 11-hour jump fails, and the
            // cache returns its last good value instead of throwing.
            await service.DisposeAsync();
            clock.Now = clock.Now.AddHours(11);
            Assert.Same(second, await cache.GetCachedSystemData());

            // After clearing there is no value to fall back on, so the same failed refresh
            // surfaces as HttpRequestException.
            cache.ClearCache();
            await Assert.ThrowsAsync<HttpRequestException>(() => cache.GetCachedSystemData());
        }
    }
}
