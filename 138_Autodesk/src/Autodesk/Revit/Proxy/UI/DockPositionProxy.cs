/*
 * Names each dock position by its native number; Top has the lowest value, so value order differs
 * from declaration order.
 */
using System;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host's native values of DockPosition.</summary>
    public enum DockPositionProxy
    {
        Left = 59420,
        Right = 59421,
        Top = 59419,
        Bottom = 59422,
        Floating = 59423,
        Tabbed = 59424,
    }
}
