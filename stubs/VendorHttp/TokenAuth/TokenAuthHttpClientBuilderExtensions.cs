// Stand-in for the vendor's HTTP helper: AddTokenAuthentication, an Authorization header from a provider on each request of a typed client.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Extensions.Http.TokenAuth
{
    public static class TokenAuthHttpClientBuilderExtensions
    {
        public static IHttpClientBuilder AddTokenAuthentication(this IHttpClientBuilder builder, Func<IServiceProvider, AuthenticationHeaderValue> header)
            => builder.AddHttpMessageHandler(sp => new TokenAuthHandler(() => header(sp)));

        private sealed class TokenAuthHandler : DelegatingHandler
        {
            private readonly Func<AuthenticationHeaderValue> _header;

            public TokenAuthHandler(Func<AuthenticationHeaderValue> header) => _header = header;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.Headers.Authorization = _header();
                return base.SendAsync(request, cancellationToken);
            }
        }
    }
}
