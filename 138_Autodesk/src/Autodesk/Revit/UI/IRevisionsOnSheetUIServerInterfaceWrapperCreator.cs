/*
 * create() builds and stores the one factory. The host later passes an object to
 * createManagedWrapper and receives an IRevisionsOnSheetUIServerManagedWrapper around it, or null.
 */
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
/// <summary>
/// Makes the host-side wrapper of an add-in's IRevisionsOnSheetUIServer. Constructing the instance registers it in
/// MapOfManagedWrapperCreators.
/// </summary>
internal class IRevisionsOnSheetUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
{
  public static void create()
  {
    // Repeated calls register further instances under the same interface type, and the static
    // field ends up holding the last one.
    s_managedWrapperCreator = new IRevisionsOnSheetUIServerInterfaceWrapperCreator();
  }

  public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
  {
    // An object that lacks the interface yields null instead of throwing.
    IRevisionsOnSheetUIServer managedObject = interfaceObject as IRevisionsOnSheetUIServer;
    return null != managedObject ? new IRevisionsOnSheetUIServerManagedWrapper(managedObject) : null;
  }

  private IRevisionsOnSheetUIServerInterfaceWrapperCreator() : base()
  {
    MapOfManagedWrapperCreators.add(typeof(IRevisionsOnSheetUIServer), this);
  }

  /// <summary>
  /// This static reference keeps the registered instance reachable.
  /// </summary>
  private static IRevisionsOnSheetUIServerInterfaceWrapperCreator s_managedWrapperCreator;
}
}
