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

        public bool IsValidObject => Document != null && Document.IsValidObject;

        public void Dispose()
        {
        }
    }
}
