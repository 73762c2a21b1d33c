using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Mechanical
{
    /// <summary>A server of the host's own behind IDuctFittingAndAccessoryPressureDropUIServer.</summary>
    public class IDuctFittingAndAccessoryPressureDropUIServerNativeWrapper : IDuctFittingAndAccessoryPressureDropUIServerBase
    {
    }
}
