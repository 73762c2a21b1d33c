/*
 * Wraps a TaskDialogShowingEventArgsProxy given as object; mismatched types are stored as null
 * instead of throwing.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class TaskDialogShowingEventArgs : RevitAPISingleEventArgs
    {
        internal TaskDialogShowingEventArgsProxy m_proxy;

        internal TaskDialogShowingEventArgs(object proxy)
        {
            m_proxy = proxy as TaskDialogShowingEventArgsProxy;
        }
    }
}
