using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>The host side of UIDocument: a document shown in the user interface, with its selection.</summary>
    public class UIDocumentProxy : IDisposable
    {
        public UIDocumentProxy(Document document) => Document = document;

        public Document Document { get; }

        public System.Collections.Generic.List<ElementId> SelectedIds { get; } = new System.Collections.Generic.List<ElementId>();

        /// <summary>The elements the user at the screen picks next, in order; each pick takes them from the front.</summary>
        public System.Collections.Generic.List<ElementId> Picks { get; } = new System.Collections.Generic.List<ElementId>();

        private readonly System.Collections.Generic.List<UIViewProxy> m_openViews = new System.Collections.Generic.List<UIViewProxy>();

        /// <summary>The views open in windows, in the order they opened; the document's active view is always open.</summary>
        public System.Collections.Generic.IList<UIViewProxy> OpenViews
        {
            get
            {
                if (Document.ActiveView != null) OpenView(Document.ActiveView);
                return m_openViews.ToArray();
            }
        }

        /// <summary>The window of <paramref name="view"/>, opened if it has none.</summary>
        public UIViewProxy OpenView(View view)
        {
            UIViewProxy window = m_openViews.Find(open => open.View == view);
            if (window == null) m_openViews.Add(window = new UIViewProxy(view));
            return window;
        }

        public bool IsValidObject => Document != null && Document.IsValidObject;

        public void Dispose()
        {
        }
    }
}
