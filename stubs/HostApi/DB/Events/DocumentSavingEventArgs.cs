// Stand-in for the CAD host's data-model API: DocumentSavingEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentSavingEventArgs : EventArgs
    {
        public DocumentSavingEventArgs(Document document) => Document = document;

        public Document Document { get; }
    }
}
