/*
 * Attaches a bearer token to each outgoing request before passing it down the handler pipeline. On
 * every send it asks the injected token provider for a token, sets the Authorization header and
 * forwards the request to the inner handler. Any exception from getting the token or from the
 * inner send is logged and rethrown.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.Http
{

    /// <summary>
    /// Delegating handler that adds Forge authentication tokens to HTTP requests.
    /// </summary>
    public class ForgeTokenHandler : DelegatingHandler
    {
        private readonly IForgeTokenProvider _tokenProvider;
        private readonly ILogger<ForgeTokenHandler> _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ForgeTokenHandler"/> class.
        /// </summary>
        /// <param name="tokenProvider">The token provider.</param>
        /// <param name="logger">The logger instance.</param>
        public ForgeTokenHandler(IForgeTokenProvider tokenProvider, ILogger<ForgeTokenHandler> logger = null)
        {
            _tokenProvider = tokenProvider ?? throw new ArgumentNullException(nameof(tokenProvider));
            // The logger may be null, and every log call uses a null-conditional, so the handler
            // works without logging.
            _logger = logger;
        }

        /// <inheritdoc />
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            try
            {
                string token = await _tokenProvider.GetTokenAsync(cancellationToken);
                // Replaces any Authorization header already on the request.
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);

                _logger?.LogDebug("Added token to request: {Method} {Uri}", request.Method, request.RequestUri);

                HttpResponseMessage response = await base.SendAsync(request, cancellationToken);
                return response;
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Error in ForgeTokenHandler");
                // A bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
        }
    }
}
