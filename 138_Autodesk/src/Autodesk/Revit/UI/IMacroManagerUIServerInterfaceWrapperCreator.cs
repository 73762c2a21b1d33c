/*
 * The single static create() call builds the instance and stores it. From then on, the host passes
 * add-in objects to createManagedWrapper and gets back wrappers that forward its calls to them.
 */
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
/// <summary>
/// Makes the host-side wrapper of an add-in's IMacroManagerUIServer. Constructing the instance registers it in
/// MapOfManagedWrapperCreators.
/// </summary>
internal class IMacroManagerUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
  /// <summary>
  /// Each call builds and registers another instance for the same interface type and overwrites the
  /// static field.
  /// </summary>
  public static void create()
  {
    s_managedWrapperCreator = new IMacroManagerUIServerInterfaceWrapperCreator();
  }

  public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
  {
    // An object that does not implement the interface yields null rather than an exception.
    IMacroManagerUIServer managedObject = interfaceObject as IMacroManagerUIServer;
    return null != managedObject ? new IMacroManagerUIServerManagedWrapper(managedObject) : null;
  }

  private IMacroManagerUIServerInterfaceWrapperCreator() : base()
  {
    MapOfManagedWrapperCreators.add(typeof(IMacroManagerUIServer), this);
  }

  /// <summary>
  /// This static reference keeps the registered instance reachable.
  /// </summary>
  private static IMacroManagerUIServerInterfaceWrapperCreator s_managedWrapperCreator;
}
}
