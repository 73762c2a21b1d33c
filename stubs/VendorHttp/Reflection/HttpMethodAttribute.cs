// Stands in for the vendor HTTP framework's reflection-client route attribute base (Autodesk.Http.Reflection).
using System;
using System.Net.Http;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// Route of a reflected client method: path and query templates whose {Name} placeholders are
    /// filled from the request's properties of that name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public abstract class HttpMethodAttribute : Attribute
    {
        protected HttpMethodAttribute(HttpMethod method)
        {
            Method = method;
        }

        public HttpMethod Method { get; }

        public string PathTemplate { get; set; }

        public string QueryTemplate { get; set; }

        /// <summary>An IReflectedUriFormatProvider type that formats the placeholders' values.</summary>
        public Type UriFormatProvider { get; set; }
    }
}
