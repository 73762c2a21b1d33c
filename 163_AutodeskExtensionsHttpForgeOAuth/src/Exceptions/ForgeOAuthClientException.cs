/*
 * Exception that carries an ErrorResponse together with a status code. The message is the error's
 * ToString text, and StatusCode is whatever the thrower passes, which is not always the HTTP
 * status.
 */
namespace Autodesk.Extensions.Http.ForgeOAuth.Exceptions;

using System.Net;
using Autodesk.Extensions.Http.ForgeOAuth.Entities;

public sealed class ForgeOAuthClientException : Exception
{
    public ForgeOAuthClientException(HttpStatusCode statusCode, ErrorResponse error) : base(error.ToString())
    {
        StatusCode = statusCode;
        Error = error;
    }

    public HttpStatusCode StatusCode { get; }

    public ErrorResponse Error { get; }
}
