// Stands in for the vendor HTTP framework's fluent REST client (Autodesk.Http.Fluent.IFluentRestClient).
using System;

namespace Autodesk.Http.Fluent
{
    /// <summary>
    /// Starts named requests that are sent through the client's pipeline.
    /// </summary>
    public interface IFluentRestClient : IDisposable
    {
        FluentRequest BuildRequest(string name);

        FluentRequest BuildRequest(Enum name);
    }
}
