/*
 * Registers the factory that wraps a managed IManageLinkServerBase in an
 * IManageLinkServerBaseManagedWrapper, which adds the path type calls. create() builds the
 * creator, whose private constructor adds it to MapOfManagedWrapperCreators.
 */
using System;

namespace Autodesk.Revit.UI
{
  internal class IManageLinkServerBaseInterfaceWrapperCreator:InterfaceManagedWrapperCreator
  {          
    static IManageLinkServerBaseInterfaceWrapperCreator s_managedWrapperCreator;
    public static void create()
    {      
      s_managedWrapperCreator = new IManageLinkServerBaseInterfaceWrapperCreator();            
    }

    /// <summary>
    /// The wrapper derives from IExternalDataManagerServerManagedWrapper, so it also answers every
    /// data manager server call.
    /// </summary>
    public virtual Autodesk.Revit.Proxy.ProxyHelper.ProxyInterfaceBase createManagedWrapper(Object interfaceObject)
    {
      IManageLinkServerBase interfaceObj = interfaceObject as IManageLinkServerBase;
      if(interfaceObj != null)
      {
        return new IManageLinkServerBaseManagedWrapper(interfaceObj);
      }
      return null;
    }
      
    /// <summary>
    /// IManageLinkServerBaseInterfaceWrapperCreator Private constructor
    /// </summary>
    private IManageLinkServerBaseInterfaceWrapperCreator() 
    {
      MapOfManagedWrapperCreators.add(typeof (IManageLinkServerBase), this);
    }
  }  
}
