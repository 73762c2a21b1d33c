using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.GenericProxy;
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.Services;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Runtime;

using System;

namespace Autodesk.Revit.UI
{
    internal class IFormaNotificationManagerCallbackManagedWrapper : Autodesk.Revit.DB.ExternalService.IExternalServerManagedWrapper, Autodesk.Revit.Proxy.UI.IFormaNotificationManagerCallbackBase
  {
    /// <summary>
    /// Adapts a managed notification callback for native calls.
    /// </summary>
    internal IFormaNotificationManagerCallbackManagedWrapper(IFormaNotificationManagerCallback managedInstance) : base(managedInstance as IExternalServer)
    {
    }
    
    /// <summary>
    /// void IFormaNotificationManagerCallbackBase.NotificationLinkClicked(string authContext, string notificationData)
    /// Forma notification that the Learn More link was clicked for a notification
    /// </summary>
    /// <param name="authContext">Auth context of the notification clicked.</param>
    /// <param name="notificationData">Data of the notification clicked.</param>
    public virtual void NotificationLinkClicked(string authContext, string notificationData) 
    {
      // Both strings are forwarded as received, including null or empty values.
      getManagedIFormaNotificationManagerCallback().NotificationLinkClicked(authContext, notificationData);
      GC.KeepAlive(this);
    }

    internal IFormaNotificationManagerCallback getManagedIFormaNotificationManagerCallback()
    {
      // Returns null when the instance lacks IFormaNotificationManagerCallback.
      return m_managedInstance as IFormaNotificationManagerCallback;
    }
  }
}
