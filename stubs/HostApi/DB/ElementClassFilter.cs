// Stand-in for the CAD host's data-model API: ElementClassFilter.
using System;

namespace Autodesk.Revit.DB
{
    public class ElementClassFilter : ElementFilter
    {
        private readonly Type m_type;
        private readonly bool m_inverted;

        public ElementClassFilter(Type type, bool inverted = false)
        {
            m_type = type;
            m_inverted = inverted;
        }

        /// <summary>
        /// Any type is accepted here; the host throws for classes it cannot filter by.
        /// </summary>
        public override bool PassesFilter(Element element) => m_type.IsInstanceOfType(element) != m_inverted;
    }
}
