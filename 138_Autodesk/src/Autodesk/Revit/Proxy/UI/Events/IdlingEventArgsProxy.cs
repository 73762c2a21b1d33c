using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of IdlingEventArgs.</summary>
    public class IdlingEventArgsProxy : UIProxy
    {
    }
}
