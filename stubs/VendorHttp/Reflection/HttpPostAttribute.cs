// Stands in for the vendor HTTP framework's reflection-client POST route attribute (Autodesk.Http.Reflection).
using System.Net.Http;

namespace Autodesk.Http.Reflection
{
    public sealed class HttpPostAttribute : HttpMethodAttribute
    {
        public HttpPostAttribute()
            : base(HttpMethod.Post)
        {
        }
    }
}
