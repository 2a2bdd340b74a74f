using Autodesk.Extensions.Mocking;
using Autodesk.Http.Fluent;
using Autodesk.WipDm.Client;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Microsoft.Extensions.DependencyInjection
{
    public static partial class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the client factory and the paging client, and, unless the caller registered
        /// their own, the clock and the fluent REST client factory they need.
        /// </summary>
        private static IServiceCollection AddWipDm(this IServiceCollection services)
        {
            services.TryAddSingleton<IWipDmClientFactory, WipDmClientFactory>();
            services.TryAddSingleton<IWipDmPagingClient, WipDmPagingClient>();
            services.TryAddSingleton<ITime, SystemTime>();
            services.TryAddSingleton<IFluentRestClientFactory, FluentRestClientFactory>();
            return services;
        }
    }
}
