/*
 * Contract for writing error response bodies asynchronously, with one method for RestApiException
 * and one for any other exception.
 */
using System;
using System.Threading.Tasks;
using Autodesk.AspNetCore.Exceptions;

namespace Autodesk.AspNetCore.Middleware
{
    public interface IAsyncExceptionResponseWriter
    {
        Task WriteRestExceptionAsync(RestApiException exception, IResponseData responseData);
        Task WriteUnhandledExceptionAsync(Exception exception, IResponseData responseData);
    }
}
