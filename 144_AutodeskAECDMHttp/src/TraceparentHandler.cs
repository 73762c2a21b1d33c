using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.AECDM.Http
{

    /// <summary>
    /// Delegating handler that manages the traceparent header for distributed tracing.
    /// </summary>
    internal class TraceparentHandler : DelegatingHandler
    {
        /// <inheritdoc />
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Remove existing traceparent header
            request.Headers.Remove("traceparent");

            // Generate new trace ID and span ID
            string traceId = GenerateRandomHex(16); // 16 bytes = 32 hex characters
            // Fresh trace and span IDs are generated per send, so an incoming trace context is
            // discarded rather than continued.
            string spanId = GenerateRandomHex(8);   // 8 bytes = 16 hex characters

            // Construct traceparent header: "00-{traceId}-{spanId}-01"
            string traceparentValue = $"00-{traceId}-{spanId}-01";
            // The header follows the W3C format: version 00, a 32-hex trace ID, a 16-hex span ID
            // and flags 01 marking the trace as sampled.
            request.Headers.Add("traceparent", traceparentValue);

            return base.SendAsync(request, cancellationToken);
        }

        private static string GenerateRandomHex(int byteCount)
        {
            byte[] bytes = new byte[byteCount];
            // A new Random per call draws from the shared seed source, so the IDs are not
            // cryptographically strong.
            Random random = new Random();
            random.NextBytes(bytes);

            // BitConverter gives "AB-CD"; removing dashes and lowering gives "abcd", two hex
            // characters per byte.
            return BitConverter.ToString(bytes).Replace("-", "").ToLower();
        }
    }
}
