/*
 * Event arguments whose Document comes from a ViewActivatingEventArgsProxy; if the object passed
 * in was another type, m_proxy is null and reading Document throws NullReferenceException.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatingEventArgs : RevitAPISingleEventArgs
    {
        internal ViewActivatingEventArgsProxy m_proxy;

        internal ViewActivatingEventArgs(object proxy)
        {
            m_proxy = proxy as ViewActivatingEventArgsProxy;
        }

        public Document Document => m_proxy.Document;
    }
}
