using System;
using Microsoft.AspNetCore.Http;

namespace Autodesk.AspNetCore.Middleware
{
    public partial class GlobalExceptionHandlerMiddleware
    {
        /// <summary>
        /// Mirrors ProcessExceptionAsync of the async middleware with a synchronous writer: false when
        /// the response has already started, so the caller rethrows.
        /// </summary>
        private bool ProcessException(HttpContext context, int statusCode, string reason, Action<ResponseData> writeException)
        {
            if (context.Response.HasStarted)
                return false;

            context.Response.Clear();
            context.Response.StatusCode = statusCode;

            var responseData = new ResponseData(context);
            responseData.Reason = reason;

            writeException(responseData);

            return true;
        }
    }
}
