// Stands in for the vendor HTTP framework's fluent-client error-body reader (Autodesk.Http.Fluent.Implementation.IExceptionMarshaller).
using System.Net.Http;
using System.Threading.Tasks;

namespace Autodesk.Http.Fluent.Implementation
{
    /// <summary>
    /// Turns a failed response (its status and body) into the exception the fluent client throws.
    /// </summary>
    public interface IExceptionMarshaller
    {
        Task<FluentRestException> GetException(HttpResponseMessage http);
    }
}
