// Stand-in for the CAD host's data-model API: DocumentReloadingLatestEventArgs, a reload of the latest central model starting.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentReloadingLatestEventArgs : EventArgs
    {
        public DocumentReloadingLatestEventArgs(Document document) => Document = document;

        public Document Document { get; }
    }
}
