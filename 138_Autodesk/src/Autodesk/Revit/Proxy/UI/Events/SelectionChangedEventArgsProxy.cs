using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of SelectionChangedEventArgs.</summary>
    public class SelectionChangedEventArgsProxy : UIProxy
    {
    }
}
