using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// This adds an X-Request-ID to the HTTP headers so we can track a request.
    /// Adding a GUID in the header allows us to solely find the messages from a single request in Splunk,
    /// including if a 202 Accepted leads to a resubmits, which will have different x-request-id values.
    /// </summary>
    /// <seealso cref="DelegatingHandler" />
    public class RequestIdHeaderMessageHandler : DelegatingHandler
    {
        private readonly IRequestIdHeaderFormatter _headerFormatter;
        private readonly ILogger<RequestIdHeaderMessageHandler> _logger;

        ///<inheritdoc />
        public RequestIdHeaderMessageHandler(string revitVersion, IRequestIdHeaderFormatter headerFormatter, ILogger<RequestIdHeaderMessageHandler> logger)
        {
            // Revit version is passed in, not determined here.  
            // This is to ensure that version is consistent across the lifetime of the add-in runtime, called for each command.
            // Note though that doing this change at present requires a reboot due to the problems with OSS deployer.
            Check.IsNotNullOrWhitespace(revitVersion, nameof(revitVersion));
            Check.IsNotNull(headerFormatter, nameof(headerFormatter));
            Check.IsNotNull(logger, nameof(logger));

            _headerFormatter = headerFormatter;
            _logger = logger;
        }

        ///<inheritdoc />
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Check.IsNotNull(request, nameof(request));

            // A new value is produced on every send, so a retry or resubmission that passes
            // through this handler again gets a different ID.
            var requestIdValue = _headerFormatter.GetRequestIdValue();

            // Headers.Add appends a value. If the same request message is sent again, it ends up
            // carrying several request IDs.
            request.Headers.Add(RequestIdHeaderFormatter.RequestIdName, requestIdValue);
            // Only the path is logged, without the query string. A null RequestUri logs a null
            // path instead of throwing.
            _logger.WithCallSite().LogTrace(LogId.HttpRequestId,
                "Sending HTTP call {RequestUri} with request ID {RequestID}", request.RequestUri?.AbsolutePath, requestIdValue);

            return base.SendAsync(request, cancellationToken);
        }
    }
}
