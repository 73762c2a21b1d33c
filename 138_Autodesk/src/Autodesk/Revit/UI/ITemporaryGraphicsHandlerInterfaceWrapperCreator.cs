/*
 * create() builds the single factory and stores it. createManagedWrapper wraps any
 * ITemporaryGraphicsHandler it is given in an ITemporaryGraphicsHandlerManagedWrapper, and returns
 * null for other objects.
 */
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
/// <summary>
/// Makes the host-side wrapper of an add-in's ITemporaryGraphicsHandler. Constructing the instance registers it in
/// MapOfManagedWrapperCreators.
/// </summary>
internal class ITemporaryGraphicsHandlerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
  public static void create()
  {
    // A second call adds another instance for the same type to the map and overwrites the field.
    s_managedWrapperCreator = new ITemporaryGraphicsHandlerInterfaceWrapperCreator();
  }

  public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
  {
    // Objects of other types give null rather than an exception.
    ITemporaryGraphicsHandler managedObject = interfaceObject as ITemporaryGraphicsHandler;
    return null != managedObject ? new ITemporaryGraphicsHandlerManagedWrapper(managedObject) : null;
  }

  private ITemporaryGraphicsHandlerInterfaceWrapperCreator() : base()
  {
    MapOfManagedWrapperCreators.add(typeof(ITemporaryGraphicsHandler), this);
  }

  /// <summary>
  /// Holds the registered instance so it stays reachable.
  /// </summary>
  private static ITemporaryGraphicsHandlerInterfaceWrapperCreator s_managedWrapperCreator;
}
}
