/*
 * Relays the view-activating event: each call asks the host UIApplication's proxy for the current
 * public handler, and Module1 fills public forms of the sender and arguments.
 */
using System;
using System.Diagnostics.Eventing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ExternalResources;
using Autodesk.Revit.Proxy.UI.Events;

class UIApplicationViewActivatingEventHelper
{
    private UIApplication m_eventHost;

    internal UIApplicationViewActivatingEventHelper(UIApplication eventHost)
        => m_eventHost = eventHost;

    internal void ViewActivatingEventHandler(Object sender, ViewActivatingEventArgsProxy args)
    {
        var eventHandler =
            m_eventHost.getProxyAsUIApplicationProxy().getCurrentPublicEventHandler() as
            System.EventHandler<Autodesk.Revit.UI.Events.ViewActivatingEventArgs>;
        // Conversion and invocation happen only when the handler is a non-null
        // EventHandler<ViewActivatingEventArgs>.
        if (eventHandler != null)
        {
            // value and listenerArg_2 start null and are filled by reference.
            Autodesk.Revit.UI.Events.ViewActivatingEventArgs value = null;
            global::Module1.ConvertToPublicViewActivatingEventArgs(args, ref value);
            Object listenerArg_2 = null;
            global::Module1.ConvertObjectFromProxy(sender, ref listenerArg_2);
            eventHandler(listenerArg_2, value);
        }
        GC.KeepAlive(this);
    }
}
