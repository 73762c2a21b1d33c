// Stand-in for the vendor HTTP framework: HttpSenderHandler, the last stage, which sends over HTTP.
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;

namespace Autodesk.Http.Pipeline
{
    public sealed class HttpSenderHandler : RestClientPipelineDelegatingHandler, IDisposable
    {
        private readonly HttpMessageInvoker _invoker;
        private readonly Uri _baseAddress;

        public HttpSenderHandler(RestClientOptions options)
        {
            _baseAddress = options?.Host?.Host == null ? null : options.Host.ToUri();
            var handler = new SocketsHttpHandler { PooledConnectionLifetime = options?.PooledConnectionLifetime ?? TimeSpan.FromMinutes(2) };
            if (options?.ConnectionLimit > 0)
                handler.MaxConnectionsPerServer = options.ConnectionLimit;
            _invoker = new HttpMessageInvoker(handler, disposeHandler: true);
        }

        /// <summary>Sends a copy of the context's request, so stages may send it again; the response goes to the context.</summary>
        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            var request = context.RequestContext.HttpRequest;
            var copy = new HttpRequestMessage(request.Method, Resolve(request.RequestUri)) { Version = request.Version };
            foreach (var header in request.Headers)
                copy.Headers.TryAddWithoutValidation(header.Key, header.Value);
            var userAgent = context.Options?.UserAgent;
            if (userAgent?.App != null && !copy.Headers.UserAgent.Any())
                copy.Headers.TryAddWithoutValidation("User-Agent", userAgent.ToString());
            if (request.Content != null)
            {
                await request.Content.LoadIntoBufferAsync().ConfigureAwait(false);
                copy.Content = new ByteArrayContent(await request.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false));
                foreach (var header in request.Content.Headers)
                    copy.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            context.ResponseContext.HttpResponse?.Dispose();
            context.ResponseContext.HttpResponse = null;
            context.ResponseContext.HttpResponse = await _invoker.SendAsync(copy, cancellationToken).ConfigureAwait(false);
        }

        private Uri Resolve(Uri uri)
        {
            if (uri != null && uri.IsAbsoluteUri)
                return uri;
            if (_baseAddress == null)
                throw new InvalidOperationException("The client's options name no host for the relative URI " + uri + ".");
            var relative = uri?.OriginalString.TrimStart('/') ?? string.Empty;
            return new Uri(_baseAddress, relative);
        }

        public void Dispose() => _invoker.Dispose();
    }
}
