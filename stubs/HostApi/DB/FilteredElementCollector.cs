// Stand-in for the CAD host's data-model API: FilteredElementCollector over a document's elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>, System.IDisposable
    {
        /// <summary>
        /// Dispose does nothing in this stub, unlike the host's collector, where it releases the
        /// native resources the collector holds.
        /// </summary>
        public void Dispose() { }

        private readonly Document m_document;
        private readonly List<ElementFilter> m_filters = new List<ElementFilter>();

        /// <summary>The elements of a view; the stand-in keeps no per-view visibility, so every element of the document.</summary>
        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
        }

        public FilteredElementCollector(Document document) =>
            m_document = document ?? throw new Exceptions.ArgumentNullException(new Exceptions.FunctionId(), "document");

        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));

        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));

        public FilteredElementCollector OfCategoryId(ElementId categoryId) => WherePasses(new ElementCategoryFilter((BuiltInCategory)(int)categoryId.Value));

        public FilteredElementCollector WhereElementIsNotElementType() => WherePasses(new ElementClassFilter(typeof(ElementType), true));

        public IList<Element> ToElements() => this.ToList();

        public int GetElementCount() => this.Count();

        public ICollection<ElementId> ToElementIds() => this.Select(e => e.Id).ToList();

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            m_filters.Add(filter);
            return this;
        }

        public Element FirstElement() => this.FirstOrDefault();

        public ElementId FirstElementId() => FirstElement()?.Id ?? ElementId.InvalidElementId;

        public FilteredElementIterator GetElementIterator() => new FilteredElementIterator(this.ToList());

        /// <summary>
        /// With no filter added, this stub yields every element of the document, unlike the host,
        /// whose collector throws when iterated or read without a filter.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() =>
            m_document.Elements.Where(e => m_filters.All(f => f.PassesFilter(e))).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
