using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Events
{
    /// <summary>The host side of ExecutedEventArgs.</summary>
    public class ExecutedEventArgsProxy : CommandEventArgsProxy
    {
    }
}
