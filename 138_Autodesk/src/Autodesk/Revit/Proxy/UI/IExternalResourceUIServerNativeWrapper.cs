using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>A server of the host's own behind IExternalResourceUIServer.</summary>
    public class IExternalResourceUIServerNativeWrapper : IExternalResourceUIServerBase
    {
    }
}
