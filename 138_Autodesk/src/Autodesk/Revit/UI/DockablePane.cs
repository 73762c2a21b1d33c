/*
 * Exposes a registered pane through its DockablePaneProxy: title, visibility and id read and write
 * the proxy directly, while the static members look panes up by Guid in the proxy's registry. Find
 * and RegisteredPanes wrap each proxy they find in a new DockablePane, so several wrappers can
 * hold the same proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// A pane an add-in registered with the host, shown docked or floating.
  /// </summary>
  public class DockablePane : IDisposable
  {
    internal DockablePaneProxy m_proxy;

    internal DockablePane(object proxy)
    {
      m_proxy = proxy as DockablePaneProxy;
    }

    internal DockablePaneProxy getProxy() => m_proxy;

    /// <summary>
    /// Builds a new DockablePaneId from the proxy's Id on every read; with a null m_proxy this
    /// throws NullReferenceException.
    /// </summary>
    public DockablePaneId Id => new DockablePaneId(m_proxy.Id);

    public bool IsValidObject => m_proxy.IsValidObject;

    public string GetTitle() => m_proxy.Title;

    public void SetTitle(string title) => m_proxy.Title = title;

    internal DockablePaneProviderData Data => m_proxy.Data as DockablePaneProviderData;

    public bool IsShown() => m_proxy.IsShown;

    public void Show() => m_proxy.IsShown = true;

    public void Hide() => m_proxy.IsShown = false;

    public static bool PaneExists(DockablePaneId id) => DockablePaneProxy.Find(id.Guid) != null;

    /// <summary>
    /// Always false, whatever the id.
    /// </summary>
    public static bool PaneIsBuiltIn(DockablePaneId id) => false;

    /// <summary>
    /// Same test as PaneExists: a pane counts as registered exactly when the proxy registry finds
    /// its Guid.
    /// </summary>
    public static bool PaneIsRegistered(DockablePaneId id) => PaneExists(id);

    /// <summary>The panes registered so far, in registration order.</summary>
    public static IList<DockablePane> RegisteredPanes => DockablePaneProxy.RegisteredPanes.Select(p => new DockablePane(p)).ToList();

    /// <summary>
    /// Reads data.VisibleByDefault before the call, so a null data throws NullReferenceException.
    /// </summary>
    internal static void Register(DockablePaneId id, string title, DockablePaneProviderData data) => DockablePaneProxy.Register(id.Guid, title, data, data.VisibleByDefault);

    internal static DockablePane Find(DockablePaneId id)
    {
      DockablePaneProxy proxy = DockablePaneProxy.Find(id.Guid);
      return proxy == null ? null : new DockablePane(proxy);
    }

    public void Dispose()
    {
      m_proxy?.Dispose();
    }
  }
}
