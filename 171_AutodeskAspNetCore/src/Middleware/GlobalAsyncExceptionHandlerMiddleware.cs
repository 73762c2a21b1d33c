/*
 * Middleware that wraps the rest of the pipeline and turns exceptions into error responses. A
 * RestApiException supplies its own status code and reason, while any other exception becomes 500
 * with a fixed reason. Each caught exception is logged first. It is then passed to the injected
 * async writer through a ResponseData wrapper around the current context. If the response has
 * already started, the exception is rethrown unchanged.
 */
using System;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Autodesk.AspNetCore.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Autodesk.AspNetCore.Middleware
{
    public class GlobalAsyncExceptionHandlerMiddleware
    {
        private readonly RequestDelegate _requestDelegate;
        private readonly IAsyncExceptionResponseWriter _exceptionResponseWriter;
        private readonly ILogger _logger;

        public GlobalAsyncExceptionHandlerMiddleware(RequestDelegate requestDelegate,
            IAsyncExceptionResponseWriter exceptionResponseWriter,
            ILogger<GlobalAsyncExceptionHandlerMiddleware> logger)
        {
            _requestDelegate = requestDelegate;
            _exceptionResponseWriter = exceptionResponseWriter;
            _logger = logger;
        }

        public async Task Invoke(HttpContext context)
        {
            try
            {
                await _requestDelegate(context).ConfigureAwait(false);
            }
            catch (RestApiException restEx)
            {
                _logger.LogException("A RestApiException was thrown.", restEx);
                // The RestApiException catch must stay before the general one, or every exception
                // would take the 500 path; a bare throw keeps the original stack trace.
                if (!await ProcessExceptionAsync(context, restEx.StatusCode, restEx.Reason, (data) => _exceptionResponseWriter.WriteRestExceptionAsync(restEx, data)).ConfigureAwait(false))
                    throw;
            }
            catch (Exception unhandledException)
            {
                _logger.LogException("An unhandled exception was thrown.", unhandledException);
                // A generic reason phrase is used for any non-REST exception.
                if (!await ProcessExceptionAsync(context, (int)HttpStatusCode.InternalServerError, "Internal Server Error", (data) => _exceptionResponseWriter.WriteUnhandledExceptionAsync(unhandledException, data)).ConfigureAwait(false))
                    throw;
            }
        }

        private async Task<bool> ProcessExceptionAsync(HttpContext context, int statusCode, string reason, Func<ResponseData, Task> writeException)
        {
            // Once the response has started, the status can no longer change, so false tells the
            // caller to rethrow.
            if (context.Response.HasStarted)
                return false;

            // Clear discards headers and buffered body written before the failure, so the error
            // response starts empty.
            context.Response.Clear();
            context.Response.StatusCode = statusCode;

            var responseData = new ResponseData(context);
            responseData.Reason = reason;

            await writeException(responseData).ConfigureAwait(false);

            return true;
        }
    }
}
