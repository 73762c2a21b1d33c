// Stand-in for the CAD host's data-model API: DocumentSavedAsEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentSavedAsEventArgs : EventArgs
    {
        public DocumentSavedAsEventArgs(Document document) => Document = document;

        public Document Document { get; }

        public bool IsSavingAsCentralFile { get; set; }

        /// <summary>
        /// Settable here; read-only in the host.
        /// </summary>
        public RevitAPIEventStatus Status { get; set; } = RevitAPIEventStatus.Succeeded;
    }
}
