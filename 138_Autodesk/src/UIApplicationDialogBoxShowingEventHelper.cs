/*
 * Passes the dialog-box-showing event on to the public handler: the host UIApplication set at
 * construction yields the current delegate, and Module1 fills the public sender and arguments.
 */
using System;
using System.Diagnostics.Eventing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ExternalResources;
using Autodesk.Revit.Proxy.UI.Events;

class UIApplicationDialogBoxShowingEventHelper
{
    private UIApplication m_eventHost;

    internal UIApplicationDialogBoxShowingEventHelper(UIApplication eventHost)
        => m_eventHost = eventHost;

    internal void DialogBoxShowingEventHandler(Object sender, DialogBoxShowingEventArgsProxy args)
    {
        var eventHandler =
            m_eventHost.getProxyAsUIApplicationProxy().getCurrentPublicEventHandler() as
            System.EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs>;
        // Conversion happens only when a matching EventHandler<DialogBoxShowingEventArgs> exists;
        // otherwise nothing runs.
        if (eventHandler != null)
        {
            // value and listenerArg_2 start null and are filled by reference.
            Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs value = null;
            global::Module1.ConvertToPublicDialogBoxShowingEventArgs(args, ref value);
            Object listenerArg_2 = null;
            global::Module1.ConvertObjectFromProxy(sender, ref listenerArg_2);
            eventHandler(listenerArg_2, value);
        }
        GC.KeepAlive(this);
    }
}
