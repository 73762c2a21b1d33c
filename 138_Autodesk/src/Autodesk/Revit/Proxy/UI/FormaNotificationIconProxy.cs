using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host's native values of FormaNotificationIcon.</summary>
    public enum FormaNotificationIconProxy
    {
    }
}
