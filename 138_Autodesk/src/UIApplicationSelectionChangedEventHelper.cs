/*
 * Relays the selection-changed event: the host UIApplication's proxy gives the current public
 * handler, and Module1 turns the proxy sender and arguments into public objects before the call.
 */
using System;
using System.Diagnostics.Eventing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ExternalResources;
using Autodesk.Revit.Proxy.UI.Events;

class UIApplicationSelectionChangedEventHelper
{
    private UIApplication m_eventHost;

    internal UIApplicationSelectionChangedEventHelper(UIApplication eventHost)
        => m_eventHost = eventHost;

    internal void SelectionChangedEventHandler(Object sender, SelectionChangedEventArgsProxy args)
    {
        // The cast yields null when no handler is set or it is not
        // EventHandler<SelectionChangedEventArgs>, and the event is then dropped.
        var eventHandler =
            m_eventHost.getProxyAsUIApplicationProxy().getCurrentPublicEventHandler() as
            System.EventHandler<Autodesk.Revit.UI.Events.SelectionChangedEventArgs>;
        if (eventHandler != null)
        {
            Autodesk.Revit.UI.Events.SelectionChangedEventArgs value = null;
            global::Module1.ConvertToPublicSelectionChangedEventArgs(args, ref value);
            Object listenerArg_2 = null;
            global::Module1.ConvertObjectFromProxy(sender, ref listenerArg_2);
            eventHandler(listenerArg_2, value);
        }
        GC.KeepAlive(this);
    }
}
