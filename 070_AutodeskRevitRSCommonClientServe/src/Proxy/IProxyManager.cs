using System;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    /// <summary>
    /// The proxy factories of the configured service contracts.
    /// </summary>
    public interface IProxyManager : IDisposable
    {
        string GetRelativeAddressFromFactory(Type t);

        IClientProxy<T> GetProxy<T>(IClientAction clientAction, string channelKey);

        IClientProxy<T> GetProxy<T>(IClientAction clientAction);

        IClientProxyFactory GetClientProxyFactory(Type t);
    }
}
