// Stand-in for the CAD host's data-model API: ElementMulticlassFilter, elements of any of several classes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementMulticlassFilter : ElementFilter
    {
        private readonly List<Type> m_types;

        public ElementMulticlassFilter(IList<Type> typeList) => m_types = typeList.ToList();

        public override bool PassesFilter(Element element) => m_types.Any(t => t.IsInstanceOfType(element));
    }
}
