// Stand-in for the vendor HTTP framework: RestResponse, base of response objects (status and headers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Autodesk.Http
{
    public class RestResponse
    {
        public HttpStatusCode StatusCode { get; set; }

        public string ReasonPhrase { get; set; }

        public bool IsSuccessStatusCode => (int)StatusCode >= 200 && (int)StatusCode <= 299;

        /// <summary>Response and content headers, several values joined by ','.</summary>
        public IDictionary<string, string> Headers { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Copies the status, reason and headers of an HTTP response.</summary>
        public void SetFrom(HttpResponseMessage response)
        {
            StatusCode = response.StatusCode;
            ReasonPhrase = response.ReasonPhrase;
            var headers = response.Content == null ? response.Headers : response.Headers.Concat(response.Content.Headers);
            foreach (var header in headers)
                Headers[header.Key] = string.Join(",", header.Value);
        }
    }
}
