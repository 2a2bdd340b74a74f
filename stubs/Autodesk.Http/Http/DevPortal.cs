// Stand-in for the maker's Autodesk.Http library: client defaults, the client factory base, its
// registration, and API-gateway error bodies.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.CircuitBreaker;
using Autodesk.Http.Fluent.Implementation;
using Autodesk.Http.OAuth.Implementation;
using Autodesk.Http.Pipeline;
using Autodesk.Http.Retry;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;

namespace Autodesk.Http.DevPortal
{
    public class RetryOptions
    {
        /// <summary>Null: failed requests are not sent again.</summary>
        public HttpRetryDetectionStrategy Strategy { get; set; }

        public int Retries { get; set; } = 3;

        public bool RetryAfter { get; set; }
    }

    public class ClientDefaultsOptions
    {
        public string Name { get; set; }

        public CircuitBreakerConfig CircuitBreaker { get; set; }

        public RetryOptions Retry { get; set; } = new RetryOptions();

        public RestClientOptions RestClientOptions { get; set; }

        public PipelineOptions OAuth2Options { get; set; }

        public static ClientDefaultsOptions GetDefaultOptions(string name, CircuitBreakerConfig circuitBreaker,
            HttpRetryDetectionStrategy retryStrategy, bool retryAfter) =>
            new ClientDefaultsOptions
            {
                Name = name,
                CircuitBreaker = circuitBreaker,
                Retry = new RetryOptions { Strategy = retryStrategy, RetryAfter = retryAfter }
            };
    }

    /// <summary>Makes a client from its options and the middleware pipeline.</summary>
    public interface IOAuth2ClientFactory<TClient>
    {
        TClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder);
    }

    public abstract class OAuth2ClientFactoryBase<TClient> : IOAuth2ClientFactory<TClient>
    {
        /// <param name="serviceProvider">The services the clients are made from.</param>
        /// <param name="useSharedHttpClient">Held for the maker's factory; this stand-in doesn't act on it.</param>
        protected OAuth2ClientFactoryBase(IServiceProvider serviceProvider, bool useSharedHttpClient)
        {
            Check.IsNotNull(serviceProvider, nameof(serviceProvider));
            ServiceProvider = serviceProvider;
            UseSharedHttpClient = useSharedHttpClient;
        }

        protected IServiceProvider ServiceProvider { get; }

        protected bool UseSharedHttpClient { get; }

        public abstract TClient CreateBare(RestClientOptions options, IRestClientPipelineBuilder builder);
    }

    public static class OAuth2ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers TClient as a singleton made by TFactory's CreateBare from the defaults, with a
        /// pipeline that carries their retry settings.
        /// </summary>
        public static IServiceCollection AddOAuth2ClientWithDefaults<TClient, TFactory>(this IServiceCollection services,
            Func<IServiceProvider, ClientDefaultsOptions> gettor)
            where TClient : class
            where TFactory : IOAuth2ClientFactory<TClient>
        {
            Check.IsNotNull(services, nameof(services));
            Check.IsNotNull(gettor, nameof(gettor));
            return services.AddSingleton<TClient>(sp =>
            {
                var defaults = gettor(sp);
                var builder = new RestClientPipelineBuilder
                {
                    RetryStrategy = defaults.Retry.Strategy,
                    Retries = defaults.Retry.Retries,
                    RetryAfter = defaults.Retry.RetryAfter
                };
                return sp.GetRequiredService<TFactory>().CreateBare(defaults.RestClientOptions, builder);
            });
        }
    }

    public static class ApigeeErrorParsing
    {
        /// <summary>
        /// An exception for an API-gateway fault body ({"fault":{"faultstring":…,"detail":{"errorcode":…}}}),
        /// else null; the body stays readable.
        /// </summary>
        public static async Task<FluentRestException> TryCreateApigeeException(HttpResponseMessage response)
        {
            Check.IsNotNull(response, nameof(response));
            if (response.Content == null) return null;
            await response.Content.LoadIntoBufferAsync().ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            JObject fault;
            try
            {
                fault = JObject.Parse(text)["fault"] as JObject;
            }
            catch (Exception)
            {
                return null;
            }
            if (fault == null) return null;
            return new FluentRestException(response, $"API gateway fault: {fault["faultstring"]}, HTTP status: {response.StatusCode}",
                (string)fault["detail"]?["errorcode"]);
        }
    }
}
