namespace Autodesk.Revit.UI
{
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Utility;
/// <summary>
/// Represents the implementation of the managed 
/// interface called IContextMenuCreator.  This class is used by
/// client code looking to instantiate a managed wrapper on behalf
/// of the proxy object.  Client code should not instantiate objects of
/// this type.
/// </summary>
internal class IContextMenuCreatorInterfaceWrapperCreator : Autodesk.Revit.Proxy.UI.InterfaceManagedWrapperCreator
{


  #region Methods Implementation
  #region create
  public static void create()
  {
    // Constructing the instance registers it in MapOfManagedWrapperCreators, and the static field
    // keeps it referenced. Each call constructs and registers a new instance.
    s_managedWrapperCreator = new IContextMenuCreatorInterfaceWrapperCreator();
  }
  #endregion

  #region createManagedWrapper
  public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
  {
    // Any object that does not implement IContextMenuCreator, including null, returns null rather
    // than throwing.
    IContextMenuCreator managedObject = interfaceObject as IContextMenuCreator;

    if (null != managedObject)
    {
      return new IContextMenuCreatorManagedWrapper(managedObject);
    }

    return null;
  }
  #endregion
  #endregion

  #region Constructors
  private IContextMenuCreatorInterfaceWrapperCreator() : base()
  {
    // The registration is keyed by the managed interface type.
    MapOfManagedWrapperCreators.add(typeof(IContextMenuCreator), this);
  }
  static IContextMenuCreatorInterfaceWrapperCreator()
  {}
  #endregion

  #region Attributes

  private static IContextMenuCreatorInterfaceWrapperCreator s_managedWrapperCreator;
  #endregion
}
}
