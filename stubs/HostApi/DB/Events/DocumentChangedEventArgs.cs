// Stand-in for the CAD host's data-model API: DocumentChangedEventArgs, a transaction that changed a document.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly Document m_document;

        public DocumentChangedEventArgs(Document document, UndoOperation operation)
        {
            m_document = document;
            Operation = operation;
        }

        public UndoOperation Operation { get; }

        public Document GetDocument() => m_document;
    }
}
