// Stand-in for the CAD host's data-model API: DocumentClosingEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosingEventArgs : EventArgs
    {
        public DocumentClosingEventArgs(Document document) => Document = document;

        public Document Document { get; }

        /// <summary>A number for the document, which its closed event gives again.</summary>
        public int DocumentId => Document?.GetHashCode() ?? 0;
    }
}
