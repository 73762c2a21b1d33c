// Stand-in for the vendor's generated object storage client: ApiException, a call the service answered with a failure status.
using System;

namespace Autodesk.Oss.Generated.Client
{
    public class ApiException : Exception
    {
        public ApiException(string message, int statusCode, string response)
            : base(message + " (" + statusCode + "): " + response)
        {
            StatusCode = statusCode;
            Response = response;
        }

        public int StatusCode { get; }

        public string Response { get; }
    }
}
