/*
 * Registers the factory that lets the proxy layer wrap a managed IFormaNotificationManagerCallback
 * in an IFormaNotificationManagerCallbackManagedWrapper, which forwards NotificationLinkClicked to
 * it. Registration happens in the private constructor, so create() is the only way to add it to
 * MapOfManagedWrapperCreators.
 */
using System;

namespace Autodesk.Revit.UI
{
  internal class IFormaNotificationManagerCallbackInterfaceWrapperCreator:InterfaceManagedWrapperCreator
  {          
    static IFormaNotificationManagerCallbackInterfaceWrapperCreator s_managedWrapperCreator;
    public static void create()
    {      
      s_managedWrapperCreator = new IFormaNotificationManagerCallbackInterfaceWrapperCreator();            
    }

    public virtual Autodesk.Revit.Proxy.ProxyHelper.ProxyInterfaceBase createManagedWrapper(Object interfaceObject)
    {
      IFormaNotificationManagerCallback interfaceObj = interfaceObject as IFormaNotificationManagerCallback;
      if(interfaceObj != null)
      {
        return new IFormaNotificationManagerCallbackManagedWrapper(interfaceObj);
      }
      // Any object that does not implement IFormaNotificationManagerCallback, including null, gets
      // no wrapper.
      return null;
    }
      
    /// <summary>
    /// IFormaNotificationManagerCallbackInterfaceWrapperCreator Private constructor
    /// </summary>
    private IFormaNotificationManagerCallbackInterfaceWrapperCreator() 
    {
      MapOfManagedWrapperCreators.add(typeof (IFormaNotificationManagerCallback), this);
    }
  }  
}
