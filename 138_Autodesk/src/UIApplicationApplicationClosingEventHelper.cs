/*
 * Forwards the application-closing event from the proxy layer to whatever public handler the
 * UIApplication proxy currently reports, turning sender and arguments into their public forms
 * through Module1 before the call.
 */
using System;
using System.Diagnostics.Eventing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ExternalResources;
using Autodesk.Revit.Proxy.UI.Events;

class UIApplicationApplicationClosingEventHelper
{
    private UIApplication m_eventHost;

    internal UIApplicationApplicationClosingEventHelper(UIApplication eventHost)
        => m_eventHost = eventHost;

    internal void ApplicationClosingEventHandler(Object sender, ApplicationClosingEventArgsProxy args)
    {
        // A missing handler, or one that is not EventHandler<ApplicationClosingEventArgs>, gives
        // null and the event is dropped.
        var eventHandler =
            m_eventHost.getProxyAsUIApplicationProxy().getCurrentPublicEventHandler() as
            System.EventHandler<Autodesk.Revit.UI.Events.ApplicationClosingEventArgs>;
        if (eventHandler != null)
        {
            Autodesk.Revit.UI.Events.ApplicationClosingEventArgs value = null;
            global::Module1.ConvertToPublicApplicationClosingEventArgs(args, ref value);
            Object listenerArg_2 = null;
            global::Module1.ConvertObjectFromProxy(sender, ref listenerArg_2);
            eventHandler(listenerArg_2, value);
        }
        // Keeps this helper reachable to the end.
        GC.KeepAlive(this);
    }
}
