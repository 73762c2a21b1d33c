// Stand-in for the CAD host's data-model API: LogicalOrFilter, elements passing either filter.
namespace Autodesk.Revit.DB
{
    public class LogicalOrFilter : ElementFilter
    {
        private readonly System.Collections.Generic.List<ElementFilter> m_filters;

        /// <summary>
        /// A null filter fails here only when tested; the host throws at construction.
        /// </summary>
        public LogicalOrFilter(ElementFilter first, ElementFilter second) => m_filters = new System.Collections.Generic.List<ElementFilter> { first, second };

        public LogicalOrFilter(System.Collections.Generic.IList<ElementFilter> filters) => m_filters = new System.Collections.Generic.List<ElementFilter>(filters);

        public override bool PassesFilter(Element element) => m_filters.Exists(f => f.PassesFilter(element));
    }
}
