// Stand-in for the CAD host's data-model API: ElementCategoryFilter, elements of one category.
namespace Autodesk.Revit.DB
{
    public class ElementCategoryFilter : ElementFilter
    {
        private readonly BuiltInCategory m_category;
        private readonly bool m_inverted;

        public ElementCategoryFilter(BuiltInCategory category) => m_category = category;

        /// <summary>An inverted filter passes the elements of every other category (and those without one).</summary>
        public ElementCategoryFilter(BuiltInCategory category, bool inverted) : this(category) => m_inverted = inverted;

        public override bool PassesFilter(Element element) => (element.Category?.Id.Value == (long)m_category) != m_inverted;
    }
}
