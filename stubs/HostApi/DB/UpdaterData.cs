// Stand-in for the CAD host's data-model API: UpdaterData, the changes an updater is run for.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class UpdaterData
    {
        private readonly Document m_document;
        private readonly ICollection<ElementId> m_added, m_modified, m_deleted;

        internal UpdaterData(Document document, ICollection<ElementId> added, ICollection<ElementId> modified, ICollection<ElementId> deleted)
        {
            m_document = document;
            m_added = added;
            m_modified = modified;
            m_deleted = deleted;
        }

        internal bool HasChanges => m_added.Count + m_modified.Count + m_deleted.Count > 0;

        public Document GetDocument() => m_document;

        public ICollection<ElementId> GetAddedElementIds() => m_added;

        public ICollection<ElementId> GetModifiedElementIds() => m_modified;

        public ICollection<ElementId> GetDeletedElementIds() => m_deleted;

        /// <summary>Whether the element's change of this kind (addition, modification or deletion) triggered the updater.</summary>
        public bool IsChangeTriggered(ElementId id, ChangeType type) =>
            (type.Kinds & ChangeType.Addition) != 0 && m_added.Contains(id) || (type.Kinds & ChangeType.Modification) != 0 && m_modified.Contains(id) ||
            (type.Kinds & ChangeType.Deletion) != 0 && m_deleted.Contains(id);
    }
}
