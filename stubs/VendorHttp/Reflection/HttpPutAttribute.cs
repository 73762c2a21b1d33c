// Stands in for the vendor HTTP framework's reflection-client PUT route attribute (Autodesk.Http.Reflection).
using System.Net.Http;

namespace Autodesk.Http.Reflection
{
    public sealed class HttpPutAttribute : HttpMethodAttribute
    {
        public HttpPutAttribute()
            : base(HttpMethod.Put)
        {
        }
    }
}
