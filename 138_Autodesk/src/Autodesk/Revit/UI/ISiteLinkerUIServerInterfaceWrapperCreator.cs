/*
 * create() makes the single factory and stores it. createManagedWrapper then turns an add-in
 * object into an ISiteLinkerUIServerManagedWrapper, or into null when the object lacks the
 * interface.
 */
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
/// <summary>
/// Makes the host-side wrapper of an add-in's ISiteLinkerUIServer. Constructing the instance registers it in
/// MapOfManagedWrapperCreators.
/// </summary>
internal class ISiteLinkerUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
  public static void create()
  {
    // Calling this again registers another instance for the same type and replaces the stored one.
    s_managedWrapperCreator = new ISiteLinkerUIServerInterfaceWrapperCreator();
  }

  public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
  {
    // The as-cast gives null for other objects, so no exception is raised.
    ISiteLinkerUIServer managedObject = interfaceObject as ISiteLinkerUIServer;
    return null != managedObject ? new ISiteLinkerUIServerManagedWrapper(managedObject) : null;
  }

  private ISiteLinkerUIServerInterfaceWrapperCreator() : base()
  {
    MapOfManagedWrapperCreators.add(typeof(ISiteLinkerUIServer), this);
  }

  /// <summary>
  /// Static reference that keeps the registered instance reachable.
  /// </summary>
  private static ISiteLinkerUIServerInterfaceWrapperCreator s_managedWrapperCreator;
}
}
