/*
 * Reads and writes a pane's placement through a DockablePaneStateProxy, converting enums by cast
 * and mapping a missing tab partner to Guid.Empty and back.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Where a dockable pane sits: docked to a side, tabbed with another pane, or floating.
  /// </summary>
  public class DockablePaneState
  {
    internal DockablePaneStateProxy m_proxy;

    public DockablePaneState() : this(new DockablePaneStateProxy { DockPosition = DockPositionProxy.Tabbed })
    {
    }

    internal DockablePaneState(object proxy)
    {
      m_proxy = proxy as DockablePaneStateProxy;
    }

    internal DockablePaneStateProxy getProxy() => m_proxy;

    public DockPosition DockPosition
    {
      // The cast keeps the numeric value, so each DockPosition maps to the DockPositionProxy
      // member with the same number.
      get { return (DockPosition)m_proxy.DockPosition; }
      set { m_proxy.DockPosition = (DockPositionProxy)value; }
    }

    public DockablePaneId TabBehind
    {
      // Guid.Empty reads back as null; setting null stores Guid.Empty.
      get { return m_proxy.TabBehind == Guid.Empty ? null : new DockablePaneId(m_proxy.TabBehind); }
      set { m_proxy.TabBehind = value?.Guid ?? Guid.Empty; }
    }

    public System.Windows.Rect FloatingRectangle
    {
      // Falls back to an all-zero Rect when the stored value is not a Rect, for example null.
      get { return m_proxy.FloatingRectangle is System.Windows.Rect rectangle ? rectangle : default; }
      set { m_proxy.FloatingRectangle = value; }
    }

    public int MinimumWidth
    {
      get { return m_proxy.MinimumWidth; }
      set { m_proxy.MinimumWidth = value; }
    }

    public int MinimumHeight
    {
      get { return m_proxy.MinimumHeight; }
      set { m_proxy.MinimumHeight = value; }
    }
  }
}
