using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host's native values of AToastNotificationDuration.</summary>
    public enum AToastNotificationDurationProxy
    {
    }
}
