/*
 * Lets a native Forma notification callback wrapper be used as the public
 * IFormaNotificationManagerCallback. Its single method passes both strings unchanged to the
 * wrapper from getProxy(), binding the call dynamically at run time.
 */
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.Services;
using Autodesk.Revit.Proxy.UI;
using System;

namespace Autodesk.Revit.UI
{
    internal class IFormaNotificationManagerCallbackProxy : IExternalServerProxy, IFormaNotificationManagerCallback
    {
    public void NotificationLinkClicked(string authContext, string notificationData) => ((dynamic)getProxy()).NotificationLinkClicked(authContext, notificationData);

        /// <summary>
        /// When the object is of another type, the 'as' cast gives the base null instead of
        /// throwing an exception.
        /// </summary>
        internal IFormaNotificationManagerCallbackProxy(Object pNativeWrapper) : base(pNativeWrapper as IFormaNotificationManagerCallbackNativeWrapper)
        {
        }

        /// <summary>
        /// Returns the underlying native wrapper object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.IFormaNotificationManagerCallbackNativeWrapper getProxyAsIFormaNotificationManagerCallbackBase()
        {
            return getProxy() as Autodesk.Revit.Proxy.UI.IFormaNotificationManagerCallbackNativeWrapper;
        }
    }
}
