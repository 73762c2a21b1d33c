/*
 * Wraps the rest of the pipeline and maps exceptions to error responses using the synchronous
 * IExceptionResponseWriter. A RestApiException is reported with its own status code and reason,
 * and any other exception with 500. Each is logged first, and a false result from ProcessException
 * rethrows the original exception.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Autodesk.AspNetCore.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Autodesk.AspNetCore.Middleware
{
    [Obsolete("Synchronous IO is deprecated. Prefer GlobalAsyncExceptionHandlerMiddleware to avoid potential thread starvation.")]
    public partial class GlobalExceptionHandlerMiddleware
    {
        private readonly RequestDelegate requestDelegate;
        private readonly IExceptionResponseWriter exceptionResponseWriter;
        private readonly ILogger logger;

        public GlobalExceptionHandlerMiddleware(RequestDelegate requestDelegate, IServiceProvider serviceProvider, ILogger<GlobalExceptionHandlerMiddleware> logger)
        {
            this.requestDelegate = requestDelegate;
            // GetService returns null when no IExceptionResponseWriter is registered, and the
            // no-op DefaultExceptionResponseWriter is then used, so no body is written.
            exceptionResponseWriter = ((IExceptionResponseWriter)serviceProvider.GetService(typeof(IExceptionResponseWriter))) ?? new DefaultExceptionResponseWriter();
            this.logger = logger;
        }

        public async Task Invoke(HttpContext context)
        {
            try
            {
                await requestDelegate(context);
            }
            catch (RestApiException restEx)
            {
                logger.LogException("A RestApiException was thrown.", restEx);
                // A bare throw keeps the original stack trace when the exception cannot be turned
                // into a response.
                if (!ProcessException(context, restEx.StatusCode, restEx.Reason, (data) => exceptionResponseWriter.WriteRestException(restEx, data)))
                    throw;
            }
            catch (Exception unhandledException)
            {
                logger.LogException("An unhandled exception was thrown.", unhandledException);
                if (!ProcessException(context, (int)HttpStatusCode.InternalServerError, "Internal Server Error", (data) => exceptionResponseWriter.WriteUnhandledException(unhandledException, data)))
                    throw;
            }
        }
    }
}
