using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of UIPlumbingUtils.</summary>
    public class UIPlumbingUtilsProxy : UIProxy
    {
    }
}
