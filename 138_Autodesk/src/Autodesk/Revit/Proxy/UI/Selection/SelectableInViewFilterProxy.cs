using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI.Selection
{
    /// <summary>
    /// The host side of SelectableInViewFilter: an element of the document that is neither a type nor a view
    /// can be picked in the view; inverted, the filter passes the others.
    /// </summary>
    public class SelectableInViewFilterProxy : IDisposable
    {
        private readonly Document m_document;
        private readonly bool m_inverted;

        public SelectableInViewFilterProxy(Document document, ElementId viewId, bool inverted)
        {
            m_document = document;
            ViewId = viewId;
            m_inverted = inverted;
        }

        public ElementId ViewId { get; }

        public bool PassesFilter(Element element) => (element.Document == m_document && !(element is ElementType) && !(element is View)) != m_inverted;

        public void Dispose()
        {
        }
    }
}
