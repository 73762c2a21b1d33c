/*
 * Signals a request rejected by the gateway check, reported with HTTP 403 Forbidden.
 */
using System.Net;

namespace Autodesk.AspNetCore.Exceptions
{
    public class GatewayNotAuthenticatedException : RestApiException
    {
        public GatewayNotAuthenticatedException(string detail)
            : base(detail, HttpStatusCode.Forbidden)
        {
        }
    }
}
