/*
 * Fallback synchronous writer whose methods write nothing, so only the status code and reason
 * phrase set by the middleware reach the client.
 */
using System;
using Autodesk.AspNetCore.Exceptions;

namespace Autodesk.AspNetCore.Middleware
{
    [Obsolete("Synchronous IO is deprecated. Prefer IAsyncExceptionResponseWriter to avoid potential thread starvation.")]
    public class DefaultExceptionResponseWriter : IExceptionResponseWriter
    {
        public void WriteRestException(RestApiException exception, IResponseData responseData)
        {
        }

        public void WriteUnhandledException(Exception exception, IResponseData responseData)
        {
        }
    }
}
