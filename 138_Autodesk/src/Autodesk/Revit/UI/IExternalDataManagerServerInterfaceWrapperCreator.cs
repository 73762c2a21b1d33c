/*
 * Registers a factory that turns a managed IExternalDataManagerServer into an
 * IExternalDataManagerServerManagedWrapper, so the proxy layer can hold it as a
 * ProxyInterfaceBase. Calling create() builds the creator, and its private constructor adds it to
 * MapOfManagedWrapperCreators under the interface type.
 */
using System;

namespace Autodesk.Revit.UI
{
  internal class IExternalDataManagerServerInterfaceWrapperCreator:InterfaceManagedWrapperCreator
  {          
    /// <summary>
    /// Set only by create(); each call replaces it with a new instance that registers itself again.
    /// </summary>
    static IExternalDataManagerServerInterfaceWrapperCreator s_managedWrapperCreator;
    public static void create()
    {      
      s_managedWrapperCreator = new IExternalDataManagerServerInterfaceWrapperCreator();            
    }

    public virtual Autodesk.Revit.Proxy.ProxyHelper.ProxyInterfaceBase createManagedWrapper(Object interfaceObject)
    {
      IExternalDataManagerServer interfaceObj = interfaceObject as IExternalDataManagerServer;
      if(interfaceObj != null)
      {
        return new IExternalDataManagerServerManagedWrapper(interfaceObj);
      }
      return null;
    }
      
    /// <summary>
    /// IExternalDataManagerServerInterfaceWrapperCreator Private constructor
    /// </summary>
    private IExternalDataManagerServerInterfaceWrapperCreator() 
    {
      MapOfManagedWrapperCreators.add(typeof (IExternalDataManagerServer), this);
    }
  }  
}
