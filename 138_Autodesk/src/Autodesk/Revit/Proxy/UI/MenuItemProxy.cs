using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of MenuItem.</summary>
    public class MenuItemProxy : UIProxy
    {
    }
}
