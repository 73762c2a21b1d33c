/*
 * Sits in an HttpClient handler chain and, before passing each request on, adds a Bearer
 * Authorization header from the signed-in session when the request has none.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    /// <summary>
    /// Adds the signed-in user's bearer token to each cloud request that has none.
    /// </summary>
    public class ForgeClientDelegatingHandler : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.Headers.Authorization == null)
            {
                // With no valid login, or an empty token, the request goes on without a header.
                string token = Authenticator.IsLoginValid() ? Authenticator.GetToken() : null;
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            return base.SendAsync(request, cancellationToken);
        }
    }
}
