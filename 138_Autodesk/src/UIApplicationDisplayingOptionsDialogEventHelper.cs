/*
 * Relays the displaying-options-dialog event from proxy to public code. Each call asks the host
 * UIApplication's proxy for its current public handler, so the delegate is not cached in this
 * helper.
 */
using System;
using System.Diagnostics.Eventing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ExternalResources;
using Autodesk.Revit.Proxy.UI.Events;

class UIApplicationDisplayingOptionsDialogEventHelper
{
    private UIApplication m_eventHost;

    internal UIApplicationDisplayingOptionsDialogEventHelper(UIApplication eventHost)
        => m_eventHost = eventHost;

    internal void DisplayingOptionsDialogEventHandler(Object sender, DisplayingOptionsDialogEventArgsProxy args)
    {
        // The cast yields null for no handler or a delegate of another type, and then the
        // arguments are never converted.
        var eventHandler =
            m_eventHost.getProxyAsUIApplicationProxy().getCurrentPublicEventHandler() as
            System.EventHandler<Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs>;
        if (eventHandler != null)
        {
            Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs value = null;
            global::Module1.ConvertToPublicDisplayingOptionsDialogEventArgs(args, ref value);
            Object listenerArg_2 = null;
            global::Module1.ConvertObjectFromProxy(sender, ref listenerArg_2);
            eventHandler(listenerArg_2, value);
        }
        // Holds this helper alive until the end.
        GC.KeepAlive(this);
    }
}
