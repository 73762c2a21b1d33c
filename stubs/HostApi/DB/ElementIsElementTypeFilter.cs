// Stand-in for the CAD host's data-model API: ElementIsElementTypeFilter, element types (or, inverted, instances).
namespace Autodesk.Revit.DB
{
    public class ElementIsElementTypeFilter : ElementFilter
    {
        private readonly bool m_inverted;

        public ElementIsElementTypeFilter(bool inverted = false) => m_inverted = inverted;

        public override bool PassesFilter(Element element) => element is ElementType != m_inverted;
    }
}
