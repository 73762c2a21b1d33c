/*
 * Turns an add-in's ISnappingServer into an ISnappingServerManagedWrapper for the host. create()
 * builds the creator, whose constructor adds it to MapOfManagedWrapperCreators under
 * typeof(ISnappingServer). createManagedWrapper then wraps the objects passed to it.
 */
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
/// <summary>
/// Makes the host-side wrapper of an add-in's ISnappingServer. Constructing the instance registers it in
/// MapOfManagedWrapperCreators.
/// </summary>
internal class ISnappingServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
  public static void create()
  {
    s_managedWrapperCreator = new ISnappingServerInterfaceWrapperCreator();
  }

  public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
  {
    ISnappingServer managedObject = interfaceObject as ISnappingServer;
    // An object that doesn't implement ISnappingServer gives null rather than an exception.
    return null != managedObject ? new ISnappingServerManagedWrapper(managedObject) : null;
  }

  private ISnappingServerInterfaceWrapperCreator() : base()
  {
    MapOfManagedWrapperCreators.add(typeof(ISnappingServer), this);
  }

  private static ISnappingServerInterfaceWrapperCreator s_managedWrapperCreator;
}
}
