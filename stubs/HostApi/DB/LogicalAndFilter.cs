// Stand-in for the CAD host's data-model API: LogicalAndFilter, elements passing both filters.
namespace Autodesk.Revit.DB
{
    public class LogicalAndFilter : ElementFilter
    {
        private readonly ElementFilter m_first, m_second;

        /// <summary>
        /// A null filter is kept here and fails only when an element is tested; the host throws
        /// when the filter is made.
        /// </summary>
        public LogicalAndFilter(ElementFilter first, ElementFilter second)
        {
            m_first = first;
            m_second = second;
        }

        private readonly System.Collections.Generic.IList<ElementFilter> m_filters;

        public LogicalAndFilter(System.Collections.Generic.IList<ElementFilter> filters)
        {
            m_filters = filters;
        }

        public override bool PassesFilter(Element element) =>
            m_filters != null ? System.Linq.Enumerable.All(m_filters, f => f.PassesFilter(element)) : m_first.PassesFilter(element) && m_second.PassesFilter(element);
    }
}
