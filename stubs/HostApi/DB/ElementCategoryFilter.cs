// Stand-in for the CAD host's data-model API: ElementCategoryFilter, elements of one category.
namespace Autodesk.Revit.DB
{
    public class ElementCategoryFilter : ElementFilter
    {
        private readonly BuiltInCategory m_category;

        public ElementCategoryFilter(BuiltInCategory category) => m_category = category;

        public override bool PassesFilter(Element element) => element.Category?.Id.Value == (long)m_category;
    }
}
