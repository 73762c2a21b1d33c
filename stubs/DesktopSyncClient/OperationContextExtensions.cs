// Stand-in for the desktop sync service's client proxies: the per-call scope that tags each call with the caller's process id.
using System;

namespace ValvaVel.API.ExtensionMethods
{
    /// <summary>With no channel to the service there is no message to tag: the scope is empty.</summary>
    public static class OperationContextExtensions
    {
        public static IDisposable GetOperationContextScopeWithProcessIdHeader(this IDisposable proxy) => new Scope();

        private sealed class Scope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
