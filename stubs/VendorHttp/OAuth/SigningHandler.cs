// Stand-in for the vendor HTTP framework: SigningHandler, signs each request and renews the credential once on 401.
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Http.Pipeline;

namespace Autodesk.Http.OAuth
{
    public class SigningHandler : RestClientPipelineDelegatingHandler
    {
        private readonly IRestRequestSigner _signer;

        public SigningHandler(IRestRequestSigner signer)
        {
            _signer = signer;
        }

        /// <summary>A 401 renews the credential and sends once more; a second 401, or a signer that can't renew, throws OAuthTokenInvalidException.</summary>
        public override async Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            var request = context.RequestContext.HttpRequest;
            await _signer.SignAsync(request, cancellationToken).ConfigureAwait(false);
            await base.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
            if (context.ResponseContext.HttpResponse?.StatusCode != HttpStatusCode.Unauthorized)
                return;

            if (await _signer.RefreshAsync(cancellationToken).ConfigureAwait(false))
            {
                await _signer.SignAsync(request, cancellationToken).ConfigureAwait(false);
                await base.InvokeAsync(context, cancellationToken).ConfigureAwait(false);
                if (context.ResponseContext.HttpResponse?.StatusCode != HttpStatusCode.Unauthorized)
                    return;
            }
            throw new OAuthTokenInvalidException("The service rejected the access token (401) for " + request.Method + " " + request.RequestUri + ".");
        }
    }
}
