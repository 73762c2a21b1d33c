// Stand-in for the CAD host's data-model API: DocumentSet.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Enumerates and counts an internal list of documents.
    /// </summary>
    public class DocumentSet : APIObject, IEnumerable
    {
        internal readonly List<Document> Items = new List<Document>();

        public bool IsEmpty => Items.Count == 0;

        public int Size => Items.Count;

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
