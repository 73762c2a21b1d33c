using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Mechanical
{
    /// <summary>The host-side face of IDuctFittingAndAccessoryPressureDropUIServer: what the host calls on an add-in's server.</summary>
    public interface IDuctFittingAndAccessoryPressureDropUIServerBase : ProxyInterfaceBase
    {
    }
}
