/*
 * Keeps a TransferringProjectStandardsEventArgsProxy for the event; because the constructor uses
 * an as-cast, other object types leave m_proxy null.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class TransferringProjectStandardsEventArgs : RevitAPISingleEventArgs
    {
        internal TransferringProjectStandardsEventArgsProxy m_proxy;

        internal TransferringProjectStandardsEventArgs(object proxy)
        {
            m_proxy = proxy as TransferringProjectStandardsEventArgsProxy;
        }
    }
}
