/*
 * Synchronous form of the writer contract, used by the older middleware; each method receives the
 * exception and a wrapper for writing the response.
 */
using System;
using Autodesk.AspNetCore.Exceptions;

namespace Autodesk.AspNetCore.Middleware
{
    [Obsolete("Synchronous IO is deprecated. Prefer IAsyncExceptionResponseWriter to avoid potential thread starvation.")]
    public interface IExceptionResponseWriter
    {
        void WriteRestException(RestApiException exception, IResponseData responseData);
        void WriteUnhandledException(Exception exception, IResponseData responseData);
    }
}
