// Stand-in for the CAD host's data-model API: LogicalOrFilter, elements passing either filter.
namespace Autodesk.Revit.DB
{
    public class LogicalOrFilter : ElementFilter
    {
        private readonly ElementFilter m_first, m_second;

        public LogicalOrFilter(ElementFilter first, ElementFilter second)
        {
            m_first = first;
            m_second = second;
        }

        public override bool PassesFilter(Element element) => m_first.PassesFilter(element) || m_second.PassesFilter(element);
    }
}
