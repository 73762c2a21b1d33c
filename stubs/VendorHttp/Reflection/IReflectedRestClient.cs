// Stands in for the vendor HTTP framework's reflection REST client (Autodesk.Http.Reflection.IReflectedRestClient).
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// Sends a request object along the route named by the Http*Attribute on the calling method
    /// (the caller's name finds it when the method was inlined away from the stack).
    /// </summary>
    public interface IReflectedRestClient : IDisposable
    {
        Task<T> SendAsync<T>(RestRequest request, CancellationToken token, [CallerMemberName] string caller = null) where T : RestResponse, new();
    }
}
