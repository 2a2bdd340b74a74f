/*
 * Registers IWipDmClient in a service collection in three ways: a custom-built client made by the
 * factory's CreateBare, or an OAuth client with a two-legged or a three-legged flow. Each path
 * ends in AddWipDmShared, which adds a singleton IWipDmSystemDataCache and then calls AddWipDm.
 * Options are read and checked inside the lambdas, so a missing setting fails when the client is
 * first resolved, not at registration.
 */
using Autodesk.Extensions;
using Autodesk.Http.DevPortal;
using Autodesk.WipDm.Client;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using System;

namespace Microsoft.Extensions.DependencyInjection
{
    /// <summary>
    /// Extensions methods for the IServiceCollection interface.
    /// </summary>
    public static partial class ServiceCollectionExtensions
    {
        public static IServiceCollection AddWipDmClientCustomBuilt(this IServiceCollection services)
        {
            Check.IsNotNull(services, nameof(services));

            // The lambda runs only when IWipDmClient is first resolved, and its result is kept as
            // a singleton.
            return services.AddWipDmClient((sp) =>
            {
                var options = sp.GetRequiredService<IOptions<WipDmBareOptions>>().Value;


                Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));
                Check.IsNotNull(options.Builder, nameof(options.Builder));

                // Needs an IWipDmClientFactory in the container. Builder may be null on
                // WipDmBareOptions by default, but the check above rejects that.
                return sp.GetRequiredService<IWipDmClientFactory>().CreateBare(options.RestClientOptions, options.Builder);
            });
        }

        // Adds the OAuthTwoLegged flow and the IWipDmClient to the service collection
        public static IServiceCollection AddWipDmClientTwoLegged(this IServiceCollection services)
        {
            Check.IsNotNull(services, nameof(services));

            return services.AddWipDmDefault((sp) =>
            {
                var options = sp.GetRequiredService<IOptions<WipDmTwoLeggedOptions>>().Value;

                Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));
                Check.IsNotNull(options.OAuth2Options, nameof(options.OAuth2Options));

                // GetDefaultOptions turns the checked options into the ClientDefaultsOptions that
                // AddOAuth2ClientWithDefaults consumes.
                return options.GetDefaultOptions();
            });
        }

        // Adds the OAuthThreeLegged flow and the IWipDmClient to the service collection
        public static IServiceCollection AddWipDmClientThreeLegged(this IServiceCollection services)
        {
            Check.IsNotNull(services, nameof(services));

            return services.AddWipDmDefault((sp) =>
            {
                var options = sp.GetRequiredService<IOptions<WipDmThreeLeggedOptions>>().Value;

                Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));
                Check.IsNotNull(options.DesktopTokenProvider, nameof(options.DesktopTokenProvider));
                Check.IsNotNull(options.DesktopTokenInvalidate, nameof(options.DesktopTokenInvalidate));

                // The signer is set on the options object before GetDefaultOptions is called, so
                // the defaults it returns carry the desktop token signer.
                options.RestClientOptions.Authorization.CustomSigner = new Autodesk.Http.OAuth.Implementation.DesktopRequestSigner(options.DesktopTokenProvider, options.DesktopTokenInvalidate);
                return options.GetDefaultOptions();
            });
        }

        /// <summary>
        /// Runs the shared registrations first, then adds the client through the generic OAuth2
        /// defaults helper, using gettor to supply its options.
        /// </summary>
        private static IServiceCollection AddWipDmDefault(this IServiceCollection services, Func<IServiceProvider, ClientDefaultsOptions> gettor)
        {
            Check.IsNotNull(services, nameof(services));

            // The WipDm client is a factory based client.
            // We can use the default extension methods to setup what we need.
            return services.AddWipDmShared()
                           .AddOAuth2ClientWithDefaults<IWipDmClient, IWipDmClientFactory>(gettor);
        }

        /// <summary>
        /// Registers the WipDm client upon request.
        /// </summary>
        /// <param name="services">The services configuration.</param>
        /// <param name="gettor">Creates the client from the service provider.</param>
        /// <returns>The services collection.</returns>
        private static IServiceCollection AddWipDmClient(this IServiceCollection services, Func<IServiceProvider, IWipDmClient> gettor)
        {
            Check.IsNotNull(services, nameof(services));

            // TryAddSingleton keeps any IWipDmClient already registered, in which case gettor is
            // never used.
            services.TryAddSingleton<IWipDmClient>(gettor);
            return services.AddWipDmShared();
        }

        private static IServiceCollection AddWipDmShared(this IServiceCollection services)
        {
            Check.IsNotNull(services, nameof(services));

            // Register the system data cache
            services.TryAddSingleton<IWipDmSystemDataCache>((sp) =>
            {
                // The cache takes the registered IWipDmClient and ITime, so resolving it fails
                // unless both are in the container.
                return new WipDmSystemDataCache(sp.GetRequiredService<IWipDmClient>(), sp.GetRequiredService<Autodesk.Extensions.Mocking.ITime>());
            });

            return services.AddWipDm();
        }
    }
}
