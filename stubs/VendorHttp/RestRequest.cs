// Stand-in for the vendor HTTP framework: RestRequest, base of request objects (extra headers and properties).
using System;
using System.Collections.Generic;

namespace Autodesk.Http
{
    public class RestRequest
    {
        /// <summary>Headers sent with the request, beside those the request's own members give.</summary>
        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Values for the pipeline's handlers; not sent.</summary>
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }
}
