using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of BeforeExecutedEventArgs.</summary>
    public class BeforeExecutedEventArgsProxy : CommandEventArgsProxy
    {
    }
}
