// Stand-in for the CAD host's data-model API: DocumentSavingAsEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentSavingAsEventArgs : EventArgs
    {
        public DocumentSavingAsEventArgs(Document document) => Document = document;

        public Document Document { get; }
    }
}
