using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : RevitAPISingleEventArgs
    {
        internal ViewActivatedEventArgsProxy m_proxy;

        internal ViewActivatedEventArgs(object proxy)
        {
            m_proxy = proxy as ViewActivatedEventArgsProxy;
        }

        public Document Document => m_proxy.Document;

        /// <summary>The view that has just been made active.</summary>
        public View CurrentActiveView => m_proxy.CurrentActiveView;

        /// <summary>The view that was active before, or null.</summary>
        public View PreviousActiveView => m_proxy.PreviousActiveView;
    }
}
