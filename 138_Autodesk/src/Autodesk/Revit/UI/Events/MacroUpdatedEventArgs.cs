/*
 * Wraps a MacroUpdatedEventArgsProxy for this event; the as-cast leaves null for any other object.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class MacroUpdatedEventArgs : RevitAPISingleEventArgs
    {
        internal MacroUpdatedEventArgsProxy m_proxy;

        internal MacroUpdatedEventArgs(object proxy)
        {
            m_proxy = proxy as MacroUpdatedEventArgsProxy;
        }
    }
}
