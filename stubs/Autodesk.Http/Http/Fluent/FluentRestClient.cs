// Stand-in for the maker's Autodesk.Http library: a fluent REST client over HttpClient.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http.Extensions;
using Autodesk.Http.Fluent.Implementation;
using Autodesk.Http.Pipeline;
using Newtonsoft.Json;

namespace Autodesk.Http.Fluent
{
    public class FluentRestClientFactory : IFluentRestClientFactory
    {
        public IFluentRestClient Create(IRestClientPipelineBuilder builder, RestClientOptions options)
        {
            Check.IsNotNull(options, nameof(options));
            Check.IsNotNullOrWhitespace(options.BaseUrl, nameof(options.BaseUrl));
            return new FluentRestClient(new HttpClient(), builder, options);
        }
    }

    /// <summary>
    /// Sends each request, signed by the options' CustomSigner where there is one, and sends a
    /// failed one again while the pipeline's retry strategy says so, up to its Retries.
    /// </summary>
    public class FluentRestClient : IFluentRestClient
    {
        private readonly HttpClient _http;
        private readonly IRestClientPipelineBuilder _pipeline;
        private readonly RestClientOptions _options;

        public FluentRestClient(HttpClient http, IRestClientPipelineBuilder pipeline, RestClientOptions options)
        {
            _http = http;
            _pipeline = pipeline;
            _options = options;
        }

        public ISelectMethod BuildRequest(string name) => new Request(this, name);

        public void Dispose() => _http.Dispose();

        private Uri BaseUri => new Uri(_options.BaseUrl.TrimEnd('/') + "/");

        private async Task<HttpResponseMessage> SendAsync(Request request, CancellationToken cancellationToken)
        {
            for (var attempt = 0; ; attempt++)
            {
                var message = request.ToMessage(BaseUri);
                var signer = _options.Authorization?.CustomSigner;
                Exception failure;
                try
                {
                    if (signer != null) await signer.SignAsync(message, cancellationToken).ConfigureAwait(false);
                    var response = await _http.SendAsync(message, cancellationToken).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode) return response;
                    if (response.StatusCode == HttpStatusCode.Unauthorized) signer?.OnUnauthorized();
                    failure = request.Marshaller != null
                        ? await request.Marshaller.GetException(response).ConfigureAwait(false)
                        : new FluentRestException(response, $"{request.Name} failed with HTTP {(int)response.StatusCode} {response.StatusCode}");
                }
                catch (Exception e)
                {
                    failure = e;
                }

                var strategy = _pipeline?.RetryStrategy;
                if (strategy == null || attempt >= _pipeline.Retries || !strategy.ShouldRetry(new RestClientContext(message), failure, cancellationToken))
                {
                    ExceptionDispatchInfo.Capture(failure).Throw();
                }
                if (_pipeline.RetryAfter) await Task.Delay(TimeSpan.FromMilliseconds(100 * (attempt + 1)), cancellationToken).ConfigureAwait(false);
            }
        }

        private class Request : ISelectMethod, IBuildRequest, IInvoke
        {
            private readonly FluentRestClient _client;
            private readonly StringBuilder _path = new StringBuilder();
            private readonly List<string> _query = new List<string>();
            private readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
            private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
            private HttpMethod _method;
            private string _url;
            private string _json;

            public Request(FluentRestClient client, string name)
            {
                _client = client;
                Name = name;
            }

            public string Name { get; }

            public IExceptionMarshaller Marshaller { get; private set; }

            public IBuildRequest GET => WithMethod(HttpMethod.Get);

            public IBuildRequest POST => WithMethod(HttpMethod.Post);

            public IBuildRequest PUT => WithMethod(HttpMethod.Put);

            private IBuildRequest WithMethod(HttpMethod method)
            {
                _method = method;
                return this;
            }

            public IBuildRequest AddPathFragment(string fragment)
            {
                if (_path.Length > 0) _path.Append('/');
                _path.Append(fragment);
                return this;
            }

            public IBuildRequest AddRelativeUrl(string url)
            {
                _url = url;
                return this;
            }

            public IBuildRequest QueryItem(string name, object value)
            {
                if (value != null) _query.Add(name + "=" + value.ToInvariantString());
                return this;
            }

            public IInvoke SendingNoBody => this;

            /// <summary>The body is written now, so later changes to the object don't reach it.</summary>
            public IInvoke SendingJsonBody(object body)
            {
                _json = JsonConvert.SerializeObject(body);
                return this;
            }

            public IInvoke WithHeader(string name, object value)
            {
                if (value != null) _headers.Add(new KeyValuePair<string, string>(name, value.ToInvariantString()));
                return this;
            }

            public IInvoke WithProperties(IDictionary<string, object> properties)
            {
                foreach (var property in properties) _properties[property.Key] = property.Value;
                return this;
            }

            public IInvoke WithExceptionOnFailure(IExceptionMarshaller marshaller)
            {
                Marshaller = marshaller;
                return this;
            }

            public async Task<JsonResponse<T>> GetResponseAsync<T>(CancellationToken cancellationToken = default)
            {
                using var response = await _client.SendAsync(this, cancellationToken).ConfigureAwait(false);
                var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return new JsonResponse<T> { StatusCode = response.StatusCode, Body = JsonConvert.DeserializeObject<T>(text) };
            }

            public async Task<StringResponse> GetResponseAsStringAsync(CancellationToken cancellationToken = default)
            {
                using var response = await _client.SendAsync(this, cancellationToken).ConfigureAwait(false);
                return new StringResponse { StatusCode = response.StatusCode, Body = await response.Content.ReadAsStringAsync().ConfigureAwait(false) };
            }

            public async Task<EmptyResponse> SendAsync(CancellationToken cancellationToken = default)
            {
                using var response = await _client.SendAsync(this, cancellationToken).ConfigureAwait(false);
                return new EmptyResponse { StatusCode = response.StatusCode };
            }

            /// <summary>A new message for each attempt, since a sent one can't be sent again.</summary>
            public HttpRequestMessage ToMessage(Uri baseUri)
            {
                var url = _url ?? _path + (_query.Count > 0 ? "?" + string.Join("&", _query) : "");
                var message = new HttpRequestMessage(_method, new Uri(baseUri, url));
                if (_json != null) message.Content = new StringContent(_json, Encoding.UTF8, "application/json");
                foreach (var header in _headers) message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                foreach (var property in _properties) message.Properties[property.Key] = property.Value;
                return message;
            }
        }
    }
}
