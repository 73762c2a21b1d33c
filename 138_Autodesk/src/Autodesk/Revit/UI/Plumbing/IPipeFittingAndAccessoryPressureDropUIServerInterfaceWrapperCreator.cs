/*
 * create() builds the single factory that the host uses for pipe pressure-drop UI servers.
 * createManagedWrapper takes an add-in object and returns an
 * IPipeFittingAndAccessoryPressureDropUIServerManagedWrapper that forwards calls to it, or null
 * when the object lacks the interface.
 */
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI.Plumbing
{
/// <summary>
/// Makes the host-side wrapper of an add-in's IPipeFittingAndAccessoryPressureDropUIServer. Constructing the instance registers it in
/// MapOfManagedWrapperCreators.
/// </summary>
internal class IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
  public static void create()
  {
    // Calling create again registers one more instance under the same type and replaces the one
    // held in the static field.
    s_managedWrapperCreator = new IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator();
  }

  public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
  {
    // The as-cast means a wrong object type ends in null, not in an exception.
    IPipeFittingAndAccessoryPressureDropUIServer managedObject = interfaceObject as IPipeFittingAndAccessoryPressureDropUIServer;
    return null != managedObject ? new IPipeFittingAndAccessoryPressureDropUIServerManagedWrapper(managedObject) : null;
  }

  private IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator() : base()
  {
    MapOfManagedWrapperCreators.add(typeof(IPipeFittingAndAccessoryPressureDropUIServer), this);
  }

  /// <summary>
  /// This static reference keeps the registered factory instance reachable.
  /// </summary>
  private static IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator s_managedWrapperCreator;
}
}
