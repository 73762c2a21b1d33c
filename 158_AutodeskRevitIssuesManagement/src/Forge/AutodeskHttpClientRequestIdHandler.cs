/*
 * Adds a request ID header to each outgoing REST call in the pipeline and logs it at trace level.
 * The ID comes from the injected formatter, and the header is added before the base handler runs.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.Forge;

public class AutodeskHttpClientRequestIdHandler : RestClientPipelineDelegatingHandler
{
    private readonly IRequestIdHeaderFormatter _requestIdHeaderFormatter;
    private readonly ILogger<AutodeskHttpClientRequestIdHandler> _logger;

    /// <summary>
    /// A null formatter or logger throws at construction, so PreInvokeAsync can use both fields
    /// without checks.
    /// </summary>
    public AutodeskHttpClientRequestIdHandler(IRequestIdHeaderFormatter requestIdHeaderFormatter, ILogger<AutodeskHttpClientRequestIdHandler> logger)
    {
        Check.IsNotNull(requestIdHeaderFormatter, nameof(requestIdHeaderFormatter));
        Check.IsNotNull(logger, nameof(logger));
        _requestIdHeaderFormatter = requestIdHeaderFormatter;
        _logger = logger;
    }

    public override Task PreInvokeAsync(IRestClientContext context, CancellationToken cancellationToken)
    {
        Check.IsNotNull(context, nameof(context));

        string requestId = _requestIdHeaderFormatter.GetRequestIdValue();
        // The header goes in before the base PreInvokeAsync call, so any later handler in the
        // pipeline and the sent request already carry it. The logged ID matches the sent one
        // because the value is fetched only once.
        context.RequestContext.HttpRequest.Headers.Add(RequestIdHeaderFormatter.RequestIdName, requestId);

        _logger.WithCallSite().LogTrace(
            LogId.HttpRequestId,
            "Sending HTTP call {RequestName} with request ID {RequestID}",
            context.RequestContext.RequestName,
            requestId);

        return base.PreInvokeAsync(context, cancellationToken);
    }
}
