using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Electrical
{
    /// <summary>The host-side face of IElectricalAnalyticalLoadCombinationUIServer: what the host calls on an add-in's server.</summary>
    public interface IElectricalAnalyticalLoadCombinationUIServerBase : ProxyInterfaceBase
    {
    }
}
