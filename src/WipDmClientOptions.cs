using System;
using System.Threading.Tasks;
using System.Threading;
using Autodesk.Http;
using Autodesk.Http.CircuitBreaker;
using Autodesk.Http.DevPortal;
using Autodesk.Extensions;
using Autodesk.Http.OAuth.Implementation;

namespace Autodesk.WipDm.Client
{
    /// <summary>
    /// Settings shared by the two-legged and three-legged client options, turned into
    /// ClientDefaultsOptions by GetDefaultOptions.
    /// </summary>
    public abstract class WipDmSharedOptions
    {
        protected WipDmSharedOptions()
        {
            // With these values the breaker opens for 15 seconds once at least 16 calls in a
            // 13-second window fail at a rate of 0.6 or more, e.g. 10 failures out of 16.
            CircuitBreaker = new CircuitBreakerConfig
            {
                DurationOfBreak = TimeSpan.FromSeconds(15),
                FailureThreshold = 0.6,
                MinimumThroughput = 16,
                Name = "IWipDmClient-CircuitBreaker",
                SamplingWindow = TimeSpan.FromSeconds(13)
            };
        }

        /// <summary>
        /// The underlying http client options. Authorization should be configured here for 3-Legged.
        /// </summary>
        public RestClientOptions RestClientOptions { get; set; } = new RestClientOptions();

        /// <summary>
        /// How many times we should automatically retry a failed query
        /// 3 retries (default) indicates the initial request and 3 retries are performed, for 4 potential requests
        /// </summary>
        public int Retries { get; set; } = 3;

        /// <summary>
        /// Whether of not WIP will insert a short backoff between query failures. Has no effect if Retries == 0
        /// True by default
        /// </summary>
        public bool RetryAfter { get; set; } = true;

        /// <summary>
        /// Configuration for the underlying circuit-breaker
        /// </summary>
        public CircuitBreakerConfig CircuitBreaker { get; set; }

        /// <summary>
        /// Builds a set of ClientDefaults options, including our circuit breaker configuration
        /// </summary>
        /// <param name="oauthOptions">A set of OAuth options, such as those which should be used for 2-legged</param>
        /// <returns>A ClientDefaultsOptions set based on our options and the parameters passed to the method</returns>
        protected ClientDefaultsOptions GetDefaultOptions(PipelineOptions oauthOptions)
        {
            // With Retries at zero or below no detection strategy is passed, so retries are turned
            // off rather than set to zero.
            var defaultOptions = ClientDefaultsOptions.GetDefaultOptions("IWipDmClient", CircuitBreaker, Retries > 0 ? new WipDmRetryDetectionStrategy() : null, RetryAfter);

            // The retry count is only written when positive, so a zero or negative value leaves
            // the library default untouched.
            if (Retries > 0)
            {
                defaultOptions.Retry.Retries = Retries;
            }

            // The caller's RestClientOptions instance is shared, not copied, so later changes to
            // it show up in the built defaults.
            defaultOptions.RestClientOptions = RestClientOptions;
            defaultOptions.OAuth2Options = oauthOptions;

            return defaultOptions;
        }
    }

    /// <summary>
    /// The set of parameters needed to create a two-legged WIP DM client
    /// </summary>
    public class WipDmTwoLeggedOptions : WipDmSharedOptions
    {
        /// <summary>
        /// Builds a set of ClientDefaults options, including our circuit breaker configuration and authorization options
        /// </summary>
        /// <returns>A ClientDefaultsOptions set from our settings and the OAuth options provided to us upon invokation</returns>
        public ClientDefaultsOptions GetDefaultOptions()
        {
            // Two-legged clients get their tokens from these OAuth settings, unlike the
            // three-legged path, which passes null.
            return GetDefaultOptions(OAuth2Options);
        }

        /// <summary>
        /// Configuration used for OAuth 2-legged token provisioning/caching
        /// </summary>
        public PipelineOptions OAuth2Options { get; set; } = new PipelineOptions();
    }

    /// <summary>
    /// The set of parameters needed to create a three-legged WIP DM client
    /// </summary>
    public class WipDmThreeLeggedOptions : WipDmSharedOptions
    {
        /// <summary>
        /// A token provider which will provide desktop tokens on demand
        /// </summary>
        public Func<CancellationToken, Task<string>> DesktopTokenProvider { get; set; }

        /// <summary>
        /// A method which invalidates a desktop token from the Desktop client, which could be called in the case of failure, such as when a user logs out
        /// </summary>
        public Action DesktopTokenInvalidate { get; set; }

        /// <summary>
        /// Builds a set of ClientDefaults options, including our circuit breaker configuration and our authorization options
        /// </summary>
        /// <returns>A ClientDefaults options set based on our settings and a 3-legged desktop OAuth provider</returns>
        public ClientDefaultsOptions GetDefaultOptions()
        {
            // Authorization must already exist because the desktop signer is written into it; a
            // null here throws instead of failing later.
            Check.IsNotNull(RestClientOptions, nameof(RestClientOptions));
            Check.IsNotNull(RestClientOptions.Authorization, nameof(RestClientOptions.Authorization));
            // Assign the custom token provider into the authorization options
            RestClientOptions.Authorization.CustomSigner = new DesktopRequestSigner(DesktopTokenProvider, DesktopTokenInvalidate);

            // since OAuth provider options won't be used for Desktop, pass null in here
            return GetDefaultOptions(null);
        }
    }
}
