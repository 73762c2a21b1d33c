// Stand-in for the CAD host's data-model API: ElementClassFilter.
using System;

namespace Autodesk.Revit.DB
{
    public class ElementClassFilter : ElementFilter
    {
        private readonly Type m_type;

        public ElementClassFilter(Type type) => m_type = type;

        public override bool PassesFilter(Element element) => m_type.IsInstanceOfType(element);
    }
}
