// Stand-in for the CAD host's data-model API: DocumentOpenedEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentOpenedEventArgs : EventArgs
    {
        public DocumentOpenedEventArgs(Document document, RevitAPIEventStatus status)
        {
            Document = document;
            Status = status;
        }

        public Document Document { get; }

        public RevitAPIEventStatus Status { get; }
    }
}
