/*
 * Signals a client input error, reported with HTTP 400 Bad Request.
 */
using System.Net;

namespace Autodesk.AspNetCore.Exceptions
{
    public class BadInputException : RestApiException
    {
        public BadInputException(string detail)
            : base(detail, HttpStatusCode.BadRequest)
        {
        }
    }
}
