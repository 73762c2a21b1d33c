/*
 * Gets the request user as an ApigeeToken, or null when it is another principal type.
 */
using Microsoft.AspNetCore.Http;
namespace Autodesk.AspNetCore.Security
{
    public static class HttpContextExtensions
    {
        public static ApigeeToken GetApigeeToken(this HttpContext httpContext)
        {
            return httpContext.User as ApigeeToken;
        }
    }
}
