/*
 * Forwards the formula-editing event from the proxy layer to the current public handler of the
 * host UIApplication, after Module1 turns the proxy sender and arguments into public objects.
 */
using System;
using System.Diagnostics.Eventing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ExternalResources;
using Autodesk.Revit.Proxy.UI.Events;

class UIApplicationFormulaEditingEventHelper
{
    private UIApplication m_eventHost;

    internal UIApplicationFormulaEditingEventHelper(UIApplication eventHost)
        => m_eventHost = eventHost;

    internal void FormulaEditingEventHandler(Object sender, FormulaEditingEventArgsProxy args)
    {
        var eventHandler =
            m_eventHost.getProxyAsUIApplicationProxy().getCurrentPublicEventHandler() as
            System.EventHandler<Autodesk.Revit.UI.Events.FormulaEditingEventArgs>;
        // Only a non-null EventHandler<FormulaEditingEventArgs> is invoked; any other result skips
        // both conversion and call.
        if (eventHandler != null)
        {
            Autodesk.Revit.UI.Events.FormulaEditingEventArgs value = null;
            global::Module1.ConvertToPublicFormulaEditingEventArgs(args, ref value);
            Object listenerArg_2 = null;
            global::Module1.ConvertObjectFromProxy(sender, ref listenerArg_2);
            eventHandler(listenerArg_2, value);
        }
        // Keeps the helper alive through the relay.
        GC.KeepAlive(this);
    }
}
