// Stand-in for the CAD platform's application API: the open drawings.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class DocumentCollection
    {
        private readonly List<Document> m_documents = new List<Document>();

        public Document MdiActiveDocument { get; set; }
        public Document CurrentDocument { get { return MdiActiveDocument; } }
        public int Count { get { return m_documents.Count; } }

        public event DocumentCollectionEventHandler DocumentCreateStarted;
        public event DocumentDestroyedEventHandler DocumentDestroyed;

        /// <summary>Opens a drawing: announces it, raises its open event and makes it the active document.</summary>
        public Document Open(string fileName, bool forReadOnly)
        {
            // forReadOnly is ignored here, unlike the platform, which opens the drawing read-only
            // when it is true.
            Document doc = new Document(fileName);
            DocumentCreateStarted?.Invoke(this, new DocumentCollectionEventArgs(doc));
            doc.RaiseBeginDwgOpen(fileName);
            m_documents.Add(doc);
            MdiActiveDocument = doc;
            return doc;
        }

        internal void Close(Document doc)
        {
            m_documents.Remove(doc);
            if (MdiActiveDocument == doc)
                MdiActiveDocument = m_documents.Count > 0 ? m_documents[m_documents.Count - 1] : null;
            DocumentDestroyed?.Invoke(this, new DocumentDestroyedEventArgs(doc.Name));
        }
    }
}
