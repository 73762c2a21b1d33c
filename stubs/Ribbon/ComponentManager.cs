// Stand-in for the ribbon library: ComponentManager, the process-wide ribbon and its tool-tip event.
using System;

namespace Autodesk.Windows;

public static class ComponentManager
{
    /// <summary>The one ribbon of the process.</summary>
    public static RibbonControl Ribbon { get; } = new RibbonControl();

    public static event EventHandler ToolTipOpened;
}
