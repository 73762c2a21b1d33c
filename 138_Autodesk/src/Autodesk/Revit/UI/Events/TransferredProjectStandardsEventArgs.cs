/*
 * Event arguments holding a TransferredProjectStandardsEventArgsProxy; passing an object of a
 * different type leaves m_proxy null through the as-cast.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class TransferredProjectStandardsEventArgs : RevitAPISingleEventArgs
    {
        internal TransferredProjectStandardsEventArgsProxy m_proxy;

        internal TransferredProjectStandardsEventArgs(object proxy)
        {
            m_proxy = proxy as TransferredProjectStandardsEventArgsProxy;
        }
    }
}
