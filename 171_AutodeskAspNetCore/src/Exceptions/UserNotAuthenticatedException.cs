/*
 * Signals a failed user authentication check, reported with HTTP 403 Forbidden.
 */
using System.Net;

namespace Autodesk.AspNetCore.Exceptions
{
    public class UserNotAuthenticatedException : RestApiException
    {
        public UserNotAuthenticatedException(string detail)
            : base(detail, HttpStatusCode.Forbidden)
        {
        }
    }
}
