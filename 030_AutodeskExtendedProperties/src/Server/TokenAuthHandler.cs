/*
 * Innermost delegating handler. It attaches a bearer token, fetched again for every request, and
 * sends through a pooled socket handler. Pooled connections are recycled after five minutes, and a
 * connection attempt fails after thirty seconds.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.ExtendedProperties.Server
{
  internal sealed class TokenAuthHandler : DelegatingHandler
  {
    internal TokenAuthHandler()
    {
      InnerHandler = new SocketsHttpHandler()
      {
        PooledConnectionLifetime = TimeSpan.FromMinutes(5),
        ConnectTimeout = TimeSpan.FromSeconds(30)
      };
    }
    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
      ArgumentNullException.ThrowIfNull(request, nameof(request));

      request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", TokenHelper.GetToken());

      return base.SendAsync(request, cancellationToken);
    }
  }
}
