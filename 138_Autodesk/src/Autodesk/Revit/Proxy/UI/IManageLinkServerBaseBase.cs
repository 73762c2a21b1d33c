using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host-side face of IManageLinkServerBase: what the host calls on an add-in's server.</summary>
    public interface IManageLinkServerBaseBase : ProxyInterfaceBase
    {
    }
}
