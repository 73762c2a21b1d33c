// Stands in for the vendor HTTP framework's reflection-client GET route attribute (Autodesk.Http.Reflection).
using System.Net.Http;

namespace Autodesk.Http.Reflection
{
    public sealed class HttpGetAttribute : HttpMethodAttribute
    {
        public HttpGetAttribute()
            : base(HttpMethod.Get)
        {
        }
    }
}
