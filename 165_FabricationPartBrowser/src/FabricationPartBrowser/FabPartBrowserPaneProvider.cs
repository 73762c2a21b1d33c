using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB;

namespace FabricationPartBrowser
{
  /// <summary>
  /// This class provides a window as a dockable panel instance
  /// which hosts Fabrication Browser panel.
  /// </summary>
  public class FabPartBrowserPaneProvider : IDockablePaneProvider
  {
    FabPartBrowerPane m_Pane = null;

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="pane"></param>
    public FabPartBrowserPaneProvider( FabPartBrowerPane pane )
    {
      m_Pane = pane;
    }
    #endregion

    #region IDockablePanelProvider Members
    /// <summary>
    /// Setup Docker Panel
    /// </summary>
    /// <param name="data"></param>
    public void SetupDockablePane(DockablePaneProviderData data)
    {
      // Get a control which hosts a bunch of controls inside
      Page userControl = m_Pane.GetPage();

      // Initialization error...
      if( null == userControl )
      {
        InvalidProgramException ex = new InvalidProgramException("Failed to setup Fabrication Part Browser dockable pane.");
        return;
      }

      // Set DockablePaneProvider data
      data.FrameworkElement = userControl;

      // The help target is given as a help id rather than a web address, even though
      // ContextualHelpType.Url is used.
      data.ContextualHelp = new ContextualHelp(ContextualHelpType.Url, "HID_TOGGLE_FABPART_BROWSER");
      data.EditorInteraction = m_Pane.GetEditorInteraction();
      // The pane stays hidden until the user opens it, on first load as well.
      data.VisibleByDefault = false;
    }
    #endregion
  }
}
