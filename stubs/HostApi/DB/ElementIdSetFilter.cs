// Stand-in for the CAD host's data-model API: ElementIdSetFilter, passing the elements of a set of ids.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementIdSetFilter : ElementFilter
    {
        private readonly HashSet<ElementId> m_ids;

        public ElementIdSetFilter(ICollection<ElementId> ids) => m_ids = new HashSet<ElementId>(ids);

        public override bool PassesFilter(Element element) => m_ids.Contains(element.Id);
    }
}
