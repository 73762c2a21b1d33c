// Stand-in for the CAD host's data-model API: DocumentChangedEventArgs, a transaction that changed a document.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly Document m_document;

        private readonly ICollection<ElementId> m_added, m_modified, m_deleted;

        public DocumentChangedEventArgs(Document document, UndoOperation operation, ICollection<ElementId> added = null, ICollection<ElementId> modified = null, ICollection<ElementId> deleted = null)
        {
            m_document = document;
            Operation = operation;
            m_added = added ?? new List<ElementId>();
            m_modified = modified ?? new List<ElementId>();
            m_deleted = deleted ?? new List<ElementId>();
        }

        public ICollection<ElementId> GetAddedElementIds() => new List<ElementId>(m_added);

        public ICollection<ElementId> GetModifiedElementIds() => new List<ElementId>(m_modified);

        public ICollection<ElementId> GetDeletedElementIds() => new List<ElementId>(m_deleted);

        public UndoOperation Operation { get; }

        public Document GetDocument() => m_document;
    }
}
