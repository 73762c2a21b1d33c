/*
 * Registers the factory that wraps a managed IFormaUIMLCallback in an
 * IFormaUIMLCallbackManagedWrapper. Through that wrapper, proxy-side calls such as DataSetInEditor
 * and CleanEditorData reach the add-in callback. create() builds the creator, and its constructor
 * adds it to MapOfManagedWrapperCreators.
 */
using System;

namespace Autodesk.Revit.UI
{
  internal class IFormaUIMLCallbackInterfaceWrapperCreator:InterfaceManagedWrapperCreator
  {          
    static IFormaUIMLCallbackInterfaceWrapperCreator s_managedWrapperCreator;
    public static void create()
    {      
      s_managedWrapperCreator = new IFormaUIMLCallbackInterfaceWrapperCreator();            
    }

    public virtual Autodesk.Revit.Proxy.ProxyHelper.ProxyInterfaceBase createManagedWrapper(Object interfaceObject)
    {
      // The type test also rejects null, which then falls through to the null return.
      IFormaUIMLCallback interfaceObj = interfaceObject as IFormaUIMLCallback;
      if(interfaceObj != null)
      {
        return new IFormaUIMLCallbackManagedWrapper(interfaceObj);
      }
      return null;
    }
      
    /// <summary>
    /// IFormaUIMLCallbackInterfaceWrapperCreator Private constructor
    /// </summary>
    private IFormaUIMLCallbackInterfaceWrapperCreator() 
    {
      MapOfManagedWrapperCreators.add(typeof (IFormaUIMLCallback), this);
    }
  }  
}
