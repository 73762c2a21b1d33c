// Stand-in for the CAD host's data-model API: DocumentReloadedLatestEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentReloadedLatestEventArgs : EventArgs
    {
        public DocumentReloadedLatestEventArgs(Document document) => Document = document;

        public Document Document { get; }
    }
}
