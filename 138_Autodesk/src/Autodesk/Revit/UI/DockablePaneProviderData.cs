using System;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// What a dockable pane's provider fills in when the host sets the pane up: its content and its
  /// first placement.
  /// </summary>
  public class DockablePaneProviderData
  {
    public System.Windows.FrameworkElement FrameworkElement { get; set; }

    public IFrameworkElementCreator FrameworkElementCreator { get; set; }

    public DockablePaneState InitialState { get; set; } = new DockablePaneState();

    public bool VisibleByDefault { get; set; } = true;

    public ContextualHelp ContextualHelp { get; set; }

    public EditorInteraction EditorInteraction { get; set; }
  }
}
