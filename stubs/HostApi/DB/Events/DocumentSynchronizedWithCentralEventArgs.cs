// Stand-in for the CAD host's data-model API: DocumentSynchronizedWithCentralEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentSynchronizedWithCentralEventArgs : EventArgs
    {
        public DocumentSynchronizedWithCentralEventArgs(Document document) => Document = document;

        public Document Document { get; }

        /// <summary>
        /// Settable here; read-only in the host.
        /// </summary>
        public RevitAPIEventStatus Status { get; set; } = RevitAPIEventStatus.Succeeded;
    }
}
