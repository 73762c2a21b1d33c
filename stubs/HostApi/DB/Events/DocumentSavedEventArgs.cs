// Stand-in for the CAD host's data-model API: DocumentSavedEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentSavedEventArgs : EventArgs
    {
        public DocumentSavedEventArgs(Document document) => Document = document;

        public Document Document { get; }

        public RevitAPIEventStatus Status { get; set; } = RevitAPIEventStatus.Succeeded;
    }
}
