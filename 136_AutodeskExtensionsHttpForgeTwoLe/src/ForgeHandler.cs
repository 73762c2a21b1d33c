using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Extensions.Http.ForgeTwoLegged
{
    /// <summary>
    /// A <see cref="DelegatingHandler"/> (stateful middleware for HttpClient) that automatically sets the header with the Autodesk Forge bearer token.
    /// </summary>
    /// <remarks>
    /// A <see cref="DelegatingHandler"/> has a *per handler instance* state; please register it as a <b>transient</b> dependency.
    /// If you want to share a token between instances, please register the <see cref="IForgeTokenManager"/> as a <b>singleton</b>: DI will then resolve the same token manager to each instance.
    /// </remarks>
    public sealed class ForgeHandler : DelegatingHandler
    {
        /// <summary>
        /// Shared across handler instances when the manager is registered as a singleton, so all
        /// clients reuse one cached token.
        /// </summary>
        private readonly IForgeTokenManager _tokenManager;

        /// <summary>
        /// Constructs a new <see cref="ForgeHandler"/> instance.
        /// </summary>
        /// <param name="tokenManager">Token manager instance.</param>
        public ForgeHandler(IForgeTokenManager tokenManager)
        {
            _tokenManager = tokenManager;
        }

        /// <inheritdoc />
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The token is fetched before every send, so a cached token is reused until it nears
            // expiry and a renewal waits on the shared token manager.
            var token = await _tokenManager.GetTokenData(cancellationToken).ConfigureAwait(false);
            // Overwrites any Authorization header the caller set; the scheme comes from the token
            // type returned by the server.
            request.Headers.Authorization = new AuthenticationHeaderValue(token.TokenType, token.AccessToken);
            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }
    }
}
