/*
 * Relays the proxy tag-by-example event. It looks up the host application's current public
 * handler, converts the sender from its proxy form, wraps the proxy arguments in
 * TagByExampleEventArgs and calls the handler. Nothing is raised when no handler of that delegate
 * type is set. GC.KeepAlive keeps the helper reachable until the call ends.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.Proxy.UI.Events;

/// <summary>
/// Forwards the proxy tag-by-example event to the host's current public handler.
/// </summary>
class UIApplicationTagByExampleEventHelper
{
    private UIApplication m_eventHost;

    internal UIApplicationTagByExampleEventHelper(UIApplication eventHost)
        => m_eventHost = eventHost;

    internal void TagByExampleEventHandler(Object sender, TagByExampleEventArgsProxy args)
    {
        var eventHandler =
            m_eventHost.getProxyAsUIApplicationProxy().getCurrentPublicEventHandler() as
            System.EventHandler<TagByExampleEventArgs>;
        if (eventHandler != null)
        {
            Object listenerArg_2 = null;
            global::Module1.ConvertObjectFromProxy(sender, ref listenerArg_2);
            eventHandler(listenerArg_2, new TagByExampleEventArgs(args));
        }
        GC.KeepAlive(this);
    }
}
