using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Electrical
{
    /// <summary>A server of the host's own behind IElectricalAnalyticalLoadCombinationUIServer.</summary>
    public class IElectricalAnalyticalLoadCombinationUIServerNativeWrapper : IElectricalAnalyticalLoadCombinationUIServerBase
    {
    }
}
