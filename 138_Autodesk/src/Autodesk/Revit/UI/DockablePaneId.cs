using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Identifies a dockable pane by GUID. Equality compares the Guid values, not the references.
  /// </summary>
  public class DockablePaneId : Autodesk.Revit.DB.GuidEnum
  {
    /// <summary>
    /// Internal constructor.
    /// </summary>
    /// <param name="proxy">The proxy object created in api server.</param>
    internal DockablePaneId(object proxy) : base(proxy as DockablePaneIdProxy)
    {
    }

    /// <summary>
    /// Internal constructor.
    /// </summary>
    /// <param name="guidString">A string representation of a GUID, such as "D764CFBC-2D3A-46ca-A34E-432AD129CCAA".</param>
    internal DockablePaneId(string guidString) : base(new DockablePaneIdProxy(guidString))
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="guid">The GUID.</param>
    public DockablePaneId(System.Guid guid) : base(new DockablePaneIdProxy(guid))
    {
    }

    /// <summary>
    /// Overloaded operator ==.
    /// </summary>
    /// <param name="first">The first DockablePaneId object.</param>
    /// <param name="second">The second DockablePaneId object.</param>
    public static bool operator ==(DockablePaneId first, DockablePaneId second)
    {
      if (null == (object)first)
        return null == (object)second;
      if (null == (object)second)
        return false;

      return first.Guid.Equals(second.Guid);
    }

    /// <summary>
    /// Overloaded operator !=.
    /// </summary>
    /// <param name="first">The first DockablePaneId object.</param>
    /// <param name="second">The second DockablePaneId object.</param>
    public static bool operator !=(DockablePaneId first, DockablePaneId second)
    {
      return !(first == second);
    }

    /// <summary>
    /// Returns null if the stored proxy is not a DockablePaneIdProxy.
    /// </summary>
    internal DockablePaneIdProxy getProxyAsDockablePaneIdProxy()
    {
      return base.getProxy() as DockablePaneIdProxy;
    }
  }
}
