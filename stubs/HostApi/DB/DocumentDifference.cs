// Stand-in for the CAD host's data-model API: DocumentDifference, the elements changed since an episode.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Returns the created, modified and deleted id collections it was constructed with.
    /// </summary>
    public class DocumentDifference
    {
        private readonly ICollection<ElementId> m_created, m_modified, m_deleted;

        internal DocumentDifference(ICollection<ElementId> created, ICollection<ElementId> modified, ICollection<ElementId> deleted)
        {
            m_created = created;
            m_modified = modified;
            m_deleted = deleted;
        }

        public ICollection<ElementId> GetCreatedElementIds() => m_created;

        public ICollection<ElementId> GetModifiedElementIds() => m_modified;

        public ICollection<ElementId> GetDeletedElementIds() => m_deleted;
    }
}
