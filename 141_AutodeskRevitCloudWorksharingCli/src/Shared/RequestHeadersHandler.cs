/*
 * Sets the User-Agent header on each request to the product's value and then passes the request to
 * the next stage of the pipeline. The value is read from the product info provider on every call.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Autodesk.Revit.CloudWorksharing.Shared;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// Announces the product on every request: its User-Agent is the product's name and build.
    /// </summary>
    public class RequestHeadersHandler : RestClientPipelineDelegatingHandler
    {
        private readonly IProductInfoProvider _productInfoProvider;

        public RequestHeadersHandler(IProductInfoProvider productInfoProvider)
        {
            _productInfoProvider = productInfoProvider;
        }

        public override Task InvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
        {
            var headers = context.RequestContext.HttpRequest.Headers;
            // Removes any User-Agent set earlier first, so the product's value replaces it instead
            // of being added next to it.
            headers.Remove("User-Agent");
            // Adding without validation keeps the client from parsing the value against the
            // header's format rules.
            headers.TryAddWithoutValidation("User-Agent", _productInfoProvider.GetUserAgent());
            return base.InvokeAsync(context, cancellationToken);
        }
    }
}
