// Stand-in for the CAD host's data-model API: DocumentCreatedEventArgs.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentCreatedEventArgs : EventArgs
    {
        public DocumentCreatedEventArgs(Document document) => Document = document;

        public Document Document { get; }

        /// <summary>Whether the document was created: the host raises the event for created documents only.</summary>
        public RevitAPIEventStatus Status => Document != null ? RevitAPIEventStatus.Succeeded : RevitAPIEventStatus.Failed;
    }
}
