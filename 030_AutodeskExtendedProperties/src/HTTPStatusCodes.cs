/*
 * Classifies HTTP status codes as transient, so a caller can decide whether a failed request is
 * worth retrying.
 */
using System.Net;
using System.Net.Http;
using System.Numerics;

namespace Autodesk.ExtendedProperties
{
    internal static class HTTPStatusCodes
    {
        internal static bool CanRetry(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                // Timeouts, throttling (429) and 500, 502, 503 and 504 count as retryable; every
                // other code, including 4xx and 2xx, returns false.
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.TooManyRequests:
                case HttpStatusCode.InternalServerError:
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.ServiceUnavailable:
                case HttpStatusCode.GatewayTimeout:
                    return true;
                default:
                    return false;
            }
        }
		}
}
