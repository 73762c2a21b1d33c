/*
 * Presents a UI session to an external application while it starts up and shuts down, by wrapping
 * a UIApplication that the constructor creates. Ribbon, command-binding, dockable-pane and event
 * members forward unchanged to that object, so its checks, exceptions and shared static panel
 * record apply here too. ControlledApplication, and through it ActiveAddInId, are read from the
 * wrapped session's proxy.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// The UI session as an external application sees it while it starts up and shuts down: it can
  /// add ribbon tabs and panels, register dockable panes and subscribe to events, but has no
  /// active document.
  /// </summary>
  public class UIControlledApplication : IDisposable
  {
    private readonly UIApplication m_application;

    internal UIControlledApplication(object proxy)
    {
      // Accepts either a UIControlledApplicationProxy, whose Session is used, or a
      // UIApplicationProxy directly; any other object, or a Session that is null, leaves the
      // wrapped session with a null argument.
      m_application = new UIApplication((proxy as UIControlledApplicationProxy)?.Session ?? proxy as UIApplicationProxy);
    }

    public UIControlledApplication(Application application)
    {
      // Goes through the public UIApplication constructor, so it also makes the new session
      // UIApplication.Instance.
      m_application = new UIApplication(application);
    }

    /// <summary>The UI session behind this start-up view of it.</summary>
    public UIApplication getUIApplication() => m_application;

    /// <summary>The host's main window: none here.</summary>
    public IntPtr MainWindowHandle => IntPtr.Zero;

    /// <summary>
    /// Read from the wrapped session's proxy on every access; it throws NullReferenceException if
    /// that proxy is null.
    /// </summary>
    public ControlledApplication ControlledApplication => m_application.getProxyAsUIApplicationProxy().ControlledApplication;

    /// <summary>The id of the add-in being started.</summary>
    public AddInId ActiveAddInId => ControlledApplication.ActiveAddInId;

    /// <summary>The external applications the host has loaded.</summary>
    public ExternalApplicationArray LoadedApplications => new ExternalApplicationArray(APIExternalApplications.g_ExternalApplications ?? new System.Collections.ArrayList());

    /// <summary>
    /// Tab creation goes to the wrapped session, so the names "Add-Ins" and "Analyze" and any tab
    /// already on the ribbon are rejected the same way as there.
    /// </summary>
    public void CreateRibbonTab(string tabName) => m_application.CreateRibbonTab(tabName);

    public RibbonPanel CreateRibbonPanel(string panelName) => m_application.CreateRibbonPanel(panelName);

    public RibbonPanel CreateRibbonPanel(Tab tab, string panelName) => m_application.CreateRibbonPanel(tab, panelName);

    public RibbonPanel CreateRibbonPanel(string tabName, string panelName) => m_application.CreateRibbonPanel(tabName, panelName);

    public List<RibbonPanel> GetRibbonPanels() => m_application.GetRibbonPanels();

    public List<RibbonPanel> GetRibbonPanels(Tab tab) => m_application.GetRibbonPanels(tab);

    public List<RibbonPanel> GetRibbonPanels(string tabName) => m_application.GetRibbonPanels(tabName);

    /// <summary>
    /// Bindings are created on the wrapped session's proxy, with the same null, CanHaveBinding and
    /// HasBinding checks in the same order.
    /// </summary>
    public AddInCommandBinding CreateAddInCommandBinding(RevitCommandId revitCommandId) => m_application.CreateAddInCommandBinding(revitCommandId);

    public void RemoveAddInCommandBinding(RevitCommandId revitCommandId) => m_application.RemoveAddInCommandBinding(revitCommandId);

    public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider) => m_application.RegisterDockablePane(id, title, provider);

    public DockablePane GetDockablePane(DockablePaneId id) => m_application.GetDockablePane(id);

    public event EventHandler<IdlingEventArgs> Idling
    {
      // Each event forwards to the same event on the wrapped session, so a handler added here is
      // registered on that session's proxy with its own helper and bridge.
      add { m_application.Idling += value; }
      remove { m_application.Idling -= value; }
    }

    public event EventHandler<ViewActivatedEventArgs> ViewActivated
    {
      add { m_application.ViewActivated += value; }
      remove { m_application.ViewActivated -= value; }
    }

    public event EventHandler<ViewActivatingEventArgs> ViewActivating
    {
      add { m_application.ViewActivating += value; }
      remove { m_application.ViewActivating -= value; }
    }

    public event EventHandler<ThemeChangedEventArgs> ThemeChanged
    {
      add { m_application.ThemeChanged += value; }
      remove { m_application.ThemeChanged -= value; }
    }

    /// <summary>The session's UI application (as the host's own field).</summary>
    public UIApplication m_uiapplication => m_application;

    public event EventHandler<SelectionChangedEventArgs> SelectionChanged
    {
      add { m_application.SelectionChanged += value; }
      remove { m_application.SelectionChanged -= value; }
    }

    public event EventHandler<DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged
    {
      add { m_application.DockableFrameVisibilityChanged += value; }
      remove { m_application.DockableFrameVisibilityChanged -= value; }
    }

    public event EventHandler<DialogBoxShowingEventArgs> DialogBoxShowing
    {
      add { m_application.DialogBoxShowing += value; }
      remove { m_application.DialogBoxShowing -= value; }
    }

    public event EventHandler<ApplicationClosingEventArgs> ApplicationClosing
    {
      add { m_application.ApplicationClosing += value; }
      remove { m_application.ApplicationClosing -= value; }
    }

    /// <summary>
    /// Does nothing; the wrapped UIApplication is not disposed.
    /// </summary>
    public void Dispose()
    {
    }
  }
}
