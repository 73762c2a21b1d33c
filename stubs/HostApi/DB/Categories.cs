// Stand-in for the CAD host's data-model API: Categories, the categories a document's elements use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Categories : APIObject, IEnumerable<Category>
    {
        private readonly Document m_document;

        internal Categories(Document document) => m_document = document;

        /// <summary>The category of that id in use by an element of the document, or null.</summary>
        [System.Runtime.CompilerServices.IndexerName("Entry")]
        public Category this[BuiltInCategory category] =>
            m_document.Elements.Select(e => e.Category).FirstOrDefault(c => c != null && c.Id.Value == (long)category);

        public Category get_Item(BuiltInCategory category) => this[category];

        /// <summary>Each category in use, once.</summary>
        public IEnumerator<Category> GetEnumerator() =>
            m_document.Elements.Select(e => e.Category).Where(c => c != null).GroupBy(c => c.Id.Value).Select(g => g.First()).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
