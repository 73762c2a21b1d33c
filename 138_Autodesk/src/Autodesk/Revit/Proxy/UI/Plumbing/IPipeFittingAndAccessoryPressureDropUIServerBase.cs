using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Plumbing
{
    /// <summary>The host-side face of IPipeFittingAndAccessoryPressureDropUIServer: what the host calls on an add-in's server.</summary>
    public interface IPipeFittingAndAccessoryPressureDropUIServerBase : ProxyInterfaceBase
    {
    }
}
