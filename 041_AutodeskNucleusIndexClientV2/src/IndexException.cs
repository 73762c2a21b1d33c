namespace Autodesk.Nucleus.Index.Client.V2
{
    using System = global::System;

    /// <summary>
    /// Thrown for every status an operation does not return as a result: the status, the raw body
    /// and the response and content headers merged into one map.
    /// </summary>
    public class IndexException : System.Exception
    {
        public IndexException(string message, int statusCode, string response, System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> headers, System.Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
            Response = response;
            Headers = headers;
        }

        public int StatusCode { get; }

        public string Response { get; }

        public System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> Headers { get; }
    }

    /// <summary>
    /// The same, with the body parsed as the type the operation documents for that status.
    /// </summary>
    public class IndexException<TResult> : IndexException
    {
        public IndexException(string message, int statusCode, string response, System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> headers, TResult result, System.Exception innerException)
            : base(message, statusCode, response, headers, innerException)
        {
            Result = result;
        }

        public TResult Result { get; }
    }
}
