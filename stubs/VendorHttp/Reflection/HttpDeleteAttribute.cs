// Stands in for the vendor HTTP framework's reflection-client DELETE route attribute (Autodesk.Http.Reflection).
using System.Net.Http;

namespace Autodesk.Http.Reflection
{
    public sealed class HttpDeleteAttribute : HttpMethodAttribute
    {
        public HttpDeleteAttribute()
            : base(HttpMethod.Delete)
        {
        }
    }
}
