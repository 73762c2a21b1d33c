// Stand-in for the CAD host's data-model API: MultiReferenceAnnotationOptions, what a multi-reference annotation measures.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class MultiReferenceAnnotationOptions : APIObject
    {
        private List<ElementId> m_elements = new List<ElementId>();

        public ICollection<ElementId> GetElementsToDimension() => new List<ElementId>(m_elements);

        public void SetElementsToDimension(ICollection<ElementId> elementIds) => m_elements = new List<ElementId>(elementIds);
    }
}
