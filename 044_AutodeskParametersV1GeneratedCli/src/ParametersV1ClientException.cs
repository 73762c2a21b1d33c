namespace Autodesk.ParametersV1.Generated.Client
{
    using System = global::System;

    /// <summary>
    /// Thrown for every status the client does not return as a result, a 207 multi-status
    /// included: the caller reads the status and the raw body.
    /// </summary>
    public class ParametersV1ClientException : System.Exception
    {
        public ParametersV1ClientException(string message, int statusCode, string response, System.Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
            Response = response;
        }

        public int StatusCode { get; }

        public string Response { get; }
    }
}
