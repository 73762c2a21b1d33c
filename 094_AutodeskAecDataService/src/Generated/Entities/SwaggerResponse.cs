using System.Collections.Generic;

namespace Autodesk.AecDataService.Generated.Entities
{
    /// <summary>
    /// A successful call's status code and response headers (content headers included).
    /// </summary>
    public partial class SwaggerResponse
    {
        public int StatusCode { get; private set; }

        public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; private set; }

        public SwaggerResponse(int statusCode, IReadOnlyDictionary<string, IEnumerable<string>> headers)
        {
            StatusCode = statusCode;
            Headers = headers;
        }
    }

    /// <summary>
    /// A successful call's parsed body with its status code and headers.
    /// </summary>
    public partial class SwaggerResponse<TResult> : SwaggerResponse
    {
        public TResult Result { get; private set; }

        public SwaggerResponse(int statusCode, IReadOnlyDictionary<string, IEnumerable<string>> headers, TResult result)
            : base(statusCode, headers)
        {
            Result = result;
        }
    }
}
