// Stand-in for the maker's Autodesk.Http library: client options, request context and pipeline.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http.OAuth;
using Autodesk.Http.Retry;

namespace Autodesk.Http
{
    public class RestClientOptions
    {
        /// <summary>The service's base URL; request paths are appended to it.</summary>
        public string BaseUrl { get; set; }

        /// <summary>Null until a caller sets it; its CustomSigner signs each request.</summary>
        public AuthorizationOptions Authorization { get; set; }
    }

    public interface IRestClientContext
    {
        RequestContext RequestContext { get; }
    }

    public class RequestContext
    {
        /// <summary>The request being sent.</summary>
        public HttpRequestMessage HttpRequest { get; set; }
    }

    public class RestClientContext : IRestClientContext
    {
        public RestClientContext(HttpRequestMessage request)
        {
            RequestContext = new RequestContext { HttpRequest = request };
        }

        public RequestContext RequestContext { get; }
    }
}

namespace Autodesk.Http.OAuth
{
    public class AuthorizationOptions
    {
        public IRequestSigner CustomSigner { get; set; }
    }

    public interface IRequestSigner
    {
        Task SignAsync(HttpRequestMessage request, CancellationToken cancellationToken);

        /// <summary>Called when the service answered 401 to a signed request.</summary>
        void OnUnauthorized();
    }
}

namespace Autodesk.Http.Pipeline
{
    /// <summary>The middleware of a client: how its failed requests are retried.</summary>
    public interface IRestClientPipelineBuilder
    {
        HttpRetryDetectionStrategy RetryStrategy { get; }

        int Retries { get; }

        bool RetryAfter { get; }
    }

    public class RestClientPipelineBuilder : IRestClientPipelineBuilder
    {
        public HttpRetryDetectionStrategy RetryStrategy { get; set; }

        public int Retries { get; set; }

        public bool RetryAfter { get; set; }
    }
}
