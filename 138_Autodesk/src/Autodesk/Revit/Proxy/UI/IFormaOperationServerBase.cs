using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host-side face of IFormaOperationServer: what the host calls on an add-in's server.</summary>
    public interface IFormaOperationServerBase : ProxyInterfaceBase
    {
    }
}
