using System;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    /// <summary>
    /// Creates proxies of one service contract at its relative address.
    /// </summary>
    public interface IClientProxyFactory : IDisposable
    {
        string RelativeAddress { get; }

        IClientProxy<T> GetProxy<T>(IClientAction clientAction);
    }
}
