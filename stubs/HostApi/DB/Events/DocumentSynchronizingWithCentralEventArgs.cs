// Stand-in for the CAD host's data-model API: DocumentSynchronizingWithCentralEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentSynchronizingWithCentralEventArgs : EventArgs
    {
        public DocumentSynchronizingWithCentralEventArgs(Document document) => Document = document;

        public Document Document { get; }
    }
}
