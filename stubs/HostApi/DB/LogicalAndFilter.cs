// Stand-in for the CAD host's data-model API: LogicalAndFilter, elements passing both filters.
namespace Autodesk.Revit.DB
{
    public class LogicalAndFilter : ElementFilter
    {
        private readonly ElementFilter m_first, m_second;

        public LogicalAndFilter(ElementFilter first, ElementFilter second)
        {
            m_first = first;
            m_second = second;
        }

        public override bool PassesFilter(Element element) => m_first.PassesFilter(element) && m_second.PassesFilter(element);
    }
}
