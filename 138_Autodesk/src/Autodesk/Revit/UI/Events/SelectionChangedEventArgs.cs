/*
 * Event arguments for a selection change, backed by a SelectionChangedEventArgsProxy. GetDocument
 * yields null without a proxy, and GetReferences returns a new list on each call, which is empty
 * when the proxy or its references are null.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class SelectionChangedEventArgs : RevitAPISingleEventArgs
    {
        internal SelectionChangedEventArgsProxy m_proxy;

        internal SelectionChangedEventArgs(object proxy)
        {
            m_proxy = proxy as SelectionChangedEventArgsProxy;
        }

        /// <summary>The document whose selection changed.</summary>
        public Autodesk.Revit.DB.Document GetDocument() => m_proxy?.Document;

        /// <summary>The references now selected.</summary>
        public System.Collections.Generic.IList<Autodesk.Revit.DB.Reference> GetReferences() =>
            new System.Collections.Generic.List<Autodesk.Revit.DB.Reference>(m_proxy?.References ?? new System.Collections.Generic.List<Autodesk.Revit.DB.Reference>());
    }
}
