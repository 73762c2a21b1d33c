using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of DockableFrameFocusChangedEventArgs.</summary>
    public class DockableFrameFocusChangedEventArgsProxy : UIProxy
    {
    }
}
