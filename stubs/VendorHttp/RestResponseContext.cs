// Stand-in for the vendor HTTP framework: RestResponseContext, the response of a client context.
using System.Net.Http;

namespace Autodesk.Http
{
    public class RestResponseContext
    {
        /// <summary>The last response received; null until one arrives.</summary>
        public HttpResponseMessage HttpResponse { get; set; }
    }
}
