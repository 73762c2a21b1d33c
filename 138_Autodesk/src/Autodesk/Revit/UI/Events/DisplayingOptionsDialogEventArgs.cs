/*
 * Keeps a DisplayingOptionsDialogEventArgsProxy for the event; the constructor's as-cast stores
 * null when handed an object of another type.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class DisplayingOptionsDialogEventArgs : RevitAPISingleEventArgs
    {
        internal DisplayingOptionsDialogEventArgsProxy m_proxy;

        internal DisplayingOptionsDialogEventArgs(object proxy)
        {
            m_proxy = proxy as DisplayingOptionsDialogEventArgsProxy;
        }
    }
}
