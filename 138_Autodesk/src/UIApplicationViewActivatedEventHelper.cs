/*
 * Bridges the view-activated event from the proxy layer to the current public handler of the
 * UIApplication given at construction, converting sender and arguments through Module1.
 */
using System;
using System.Diagnostics.Eventing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ExternalResources;
using Autodesk.Revit.Proxy.UI.Events;

class UIApplicationViewActivatedEventHelper
{
    private UIApplication m_eventHost;

    internal UIApplicationViewActivatedEventHelper(UIApplication eventHost)
        => m_eventHost = eventHost;

    internal void ViewActivatedEventHandler(Object sender, ViewActivatedEventArgsProxy args)
    {
        var eventHandler =
            m_eventHost.getProxyAsUIApplicationProxy().getCurrentPublicEventHandler() as
            System.EventHandler<Autodesk.Revit.UI.Events.ViewActivatedEventArgs>;
        // A null handler, or one not of type EventHandler<ViewActivatedEventArgs>, means nothing
        // is converted or raised.
        if (eventHandler != null)
        {
            Autodesk.Revit.UI.Events.ViewActivatedEventArgs value = null;
            global::Module1.ConvertToPublicViewActivatedEventArgs(args, ref value);
            Object listenerArg_2 = null;
            global::Module1.ConvertObjectFromProxy(sender, ref listenerArg_2);
            eventHandler(listenerArg_2, value);
        }
        // Holds this helper alive through the call.
        GC.KeepAlive(this);
    }
}
