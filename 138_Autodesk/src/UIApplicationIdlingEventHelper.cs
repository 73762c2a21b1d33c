/*
 * Relays the idling event: the host UIApplication's proxy is asked for its current public handler
 * on each call, and Module1 converts sender and arguments before it is invoked.
 */
using System;
using System.Diagnostics.Eventing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ExternalResources;
using Autodesk.Revit.Proxy.UI.Events;

class UIApplicationIdlingEventHelper
{
    private UIApplication m_eventHost;

    internal UIApplicationIdlingEventHelper(UIApplication eventHost)
        => m_eventHost = eventHost;

    internal void IdlingEventHandler(Object sender, IdlingEventArgsProxy args)
    {
        var eventHandler =
            m_eventHost.getProxyAsUIApplicationProxy().getCurrentPublicEventHandler() as
            System.EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs>;
        // No handler, or one that is not EventHandler<IdlingEventArgs>, means the idling event is
        // dropped.
        if (eventHandler != null)
        {
            Autodesk.Revit.UI.Events.IdlingEventArgs value = null;
            global::Module1.ConvertToPublicIdlingEventArgs(args, ref value);
            Object listenerArg_2 = null;
            global::Module1.ConvertObjectFromProxy(sender, ref listenerArg_2);
            eventHandler(listenerArg_2, value);
        }
        // Keeps this helper reachable to the end.
        GC.KeepAlive(this);
    }
}
