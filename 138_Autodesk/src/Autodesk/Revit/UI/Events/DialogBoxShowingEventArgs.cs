/*
 * Event arguments holding a DialogBoxShowingEventArgsProxy obtained by an as-cast, so a mismatched
 * object stores null.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class DialogBoxShowingEventArgs : RevitAPISingleEventArgs
    {
        internal DialogBoxShowingEventArgsProxy m_proxy;

        internal DialogBoxShowingEventArgs(object proxy)
        {
            m_proxy = proxy as DialogBoxShowingEventArgsProxy;
        }
    }
}
