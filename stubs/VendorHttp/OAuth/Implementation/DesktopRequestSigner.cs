// Stand-in for the vendor HTTP framework: DesktopRequestSigner, bearer token from the desktop's sign-in.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;

namespace Autodesk.Http.OAuth.Implementation
{
    public class DesktopRequestSigner : IRestRequestSigner
    {
        private readonly Func<CancellationToken, Task<string>> _tokenProvider;
        private readonly Action _tokenInvalidate;

        public DesktopRequestSigner(Func<CancellationToken, Task<string>> tokenProvider, Action tokenInvalidate)
        {
            _tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
            _tokenInvalidate = tokenInvalidate;
        }

        public DesktopRequestSigner(Func<string> tokenProvider, Action tokenInvalidate)
            : this(tokenProvider == null ? null : _ => Task.FromResult(tokenProvider()), tokenInvalidate)
        {
        }

        /// <summary>Asks the provider for the current token each time; no token: OAuthTokenInvalidException.</summary>
        public async Task SignAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var token = await _tokenProvider(cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(token))
                throw new OAuthTokenInvalidException("No access token: not signed in.");
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }

        /// <summary>Has the desktop renew its token; without an invalidate callback nothing can be renewed.</summary>
        public Task<bool> RefreshAsync(CancellationToken cancellationToken)
        {
            if (_tokenInvalidate == null)
                return Task.FromResult(false);
            _tokenInvalidate();
            return Task.FromResult(true);
        }
    }
}
