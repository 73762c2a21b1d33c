using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host's native values of FormaNotificationDuration.</summary>
    public enum FormaNotificationDurationProxy
    {
    }
}
