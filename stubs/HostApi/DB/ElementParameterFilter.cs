// Stand-in for the CAD host's data-model API: ElementParameterFilter, passing elements that pass its rule.
namespace Autodesk.Revit.DB
{
    public class ElementParameterFilter : ElementFilter
    {
        private readonly FilterRule m_rule;

        public ElementParameterFilter(FilterRule rule) => m_rule = rule;

        public override bool PassesFilter(Element element) => m_rule.ElementPasses(element);
    }
}
