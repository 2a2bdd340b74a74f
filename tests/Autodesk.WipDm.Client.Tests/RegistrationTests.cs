/*
 * Checks the dependency injection registrations of the client. For each of the two-legged,
 * three-legged and custom-built extensions, the container must resolve the client as one shared
 * instance, along with the paging client and the system data cache. A custom-built registration
 * that has no pipeline builder must fail when the client is resolved.
 */
using System;
using Autodesk.Http.OAuth;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Autodesk.WipDm.Client.Tests
{
    public class RegistrationTests
    {
        private const string BaseUrl = "http://127.0.0.1:5080";

        private static void AssertResolves(Action<IServiceCollection> register)
        {
            var services = new ServiceCollection();
            services.AddLogging();
            register(services);
            // The provider is disposed when each call ends, so each registration is checked in a
            // fresh container.
            using var provider = services.BuildServiceProvider();

            var client = provider.GetRequiredService<IWipDmClient>();
            Assert.IsType<WipDmClient>(client);
            // A second resolve returns the same instance, so the client is one instance per
            // container.
            Assert.Same(client, provider.GetRequiredService<IWipDmClient>());
            Assert.IsType<WipDmPagingClient>(provider.GetRequiredService<IWipDmPagingClient>());
            Assert.IsType<WipDmSystemDataCache>(provider.GetRequiredService<IWipDmSystemDataCache>());
        }

        [Fact]
        public void Each_registration_resolves_the_client_the_paging_client_and_the_cache()
        {
            AssertResolves(services => services
                .Configure<WipDmTwoLeggedOptions>(o => o.RestClientOptions.BaseUrl = BaseUrl)
                .AddWipDmClientTwoLegged());
            AssertResolves(services => services
                .Configure<WipDmThreeLeggedOptions>(o =>
                {
                    o.RestClientOptions.BaseUrl = BaseUrl;
                    // Besides the base URL, these options take authorization settings, a desktop
                    // token provider that returns a fixed token, and an invalidate callback that
                    // does nothing.
                    o.RestClientOptions.Authorization = new AuthorizationOptions();
                    o.DesktopTokenProvider = _ => System.Threading.Tasks.Task.FromResult("token");
                    o.DesktopTokenInvalidate = () => { };
                })
                .AddWipDmClientThreeLegged());
            AssertResolves(services => services
                .Configure<WipDmBareOptions>(o =>
                {
                    o.RestClientOptions.BaseUrl = BaseUrl;
                    o.Builder = new Autodesk.Http.Pipeline.RestClientPipelineBuilder();
                })
                .AddWipDmClientCustomBuilt());
        }

        [Fact]
        public void A_bare_registration_without_a_pipeline_builder_fails_on_resolve()
        {
            var services = new ServiceCollection();
            services.AddLogging();
            // Registration itself succeeds. The missing Builder is reported only when the client
            // is first resolved, as an ArgumentNullException naming Builder.
            services.Configure<WipDmBareOptions>(o => o.RestClientOptions.BaseUrl = BaseUrl).AddWipDmClientCustomBuilt();
            using var provider = services.BuildServiceProvider();

            var error = Assert.Throws<ArgumentNullException>(() => provider.GetRequiredService<IWipDmClient>());
            Assert.Equal("Builder", error.ParamName);
        }
    }
}
