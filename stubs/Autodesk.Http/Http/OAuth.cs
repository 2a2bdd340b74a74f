// Stand-in for the maker's Autodesk.Http library: sign-in settings and the desktop token signer.
// Two-legged sign-in is a service that is not rebuilt here: its settings are held, no token is fetched.
using System;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;

namespace Autodesk.Http.OAuth.Implementation
{
    /// <summary>Two-legged sign-in settings; held, not used to fetch a token.</summary>
    public class PipelineOptions
    {
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string Scope { get; set; }
    }

    /// <summary>Signs each request with a bearer token from the provider; a 401 calls invalidate.</summary>
    public class DesktopRequestSigner : IRequestSigner
    {
        private readonly Func<CancellationToken, Task<string>> _tokenProvider;
        private readonly Action _invalidate;

        public DesktopRequestSigner(Func<CancellationToken, Task<string>> tokenProvider, Action invalidate)
        {
            Check.IsNotNull(tokenProvider, nameof(tokenProvider));
            _tokenProvider = tokenProvider;
            _invalidate = invalidate;
        }

        public async Task SignAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await _tokenProvider(cancellationToken).ConfigureAwait(false));
        }

        public void OnUnauthorized() => _invalidate?.Invoke();
    }
}
