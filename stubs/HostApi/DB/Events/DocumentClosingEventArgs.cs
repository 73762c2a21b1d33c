// Stand-in for the CAD host's data-model API: DocumentClosingEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosingEventArgs : EventArgs
    {
        public DocumentClosingEventArgs(Document document) => Document = document;

        public Document Document { get; }
    }
}
