using System;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy
{
    /// <summary>
    /// A proxy of service contract T; raises FaultedClientProxy when its channel faults.
    /// </summary>
    public interface IClientProxy<T> : IClientProxy
    {
        event EventHandler FaultedClientProxy;

        T Proxy { get; }
    }
}
