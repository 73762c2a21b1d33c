// Stand-in for the CAD host's data-model API: ElementMulticategoryFilter, elements of any of several categories.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementMulticategoryFilter : ElementFilter
    {
        private readonly List<ElementCategoryFilter> m_filters;

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories) =>
            m_filters = categories.Select(c => new ElementCategoryFilter(c)).ToList();

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories, bool inverted) : this(categories) => m_inverted = inverted;

        private readonly bool m_inverted;

        public override bool PassesFilter(Element element) => m_filters.Any(f => f.PassesFilter(element)) != m_inverted;
    }
}
