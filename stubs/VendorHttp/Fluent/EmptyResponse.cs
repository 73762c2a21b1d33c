// Stands in for the vendor HTTP framework's fluent-client body-less response (Autodesk.Http.Fluent.EmptyResponse).
using System.Net;

namespace Autodesk.Http.Fluent
{
    /// <summary>
    /// The answer to a fluent request whose body is not read: its status only.
    /// </summary>
    public class EmptyResponse
    {
        public HttpStatusCode StatusCode { get; set; }
    }
}
