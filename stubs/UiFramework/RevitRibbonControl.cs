// Stand-in for the CAD host's UI framework: RevitRibbonControl, which hands out the host's ribbon.
using Autodesk.Windows;

namespace UIFramework;

public static class RevitRibbonControl
{
    /// <summary>The host's ribbon: the ribbon library's process-wide one.</summary>
    public static RibbonControl RibbonControl => ComponentManager.Ribbon;
}
