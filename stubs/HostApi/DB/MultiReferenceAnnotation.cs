// Stand-in for the CAD host's data-model API: MultiReferenceAnnotation, a dimension and tag over several elements.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Stores the dimensioned ids; each set hands Modify a callback restoring the previous ids
    /// first.
    /// </summary>
    public class MultiReferenceAnnotation : Element
    {
        private ICollection<ElementId> m_elements;

        public MultiReferenceAnnotation(MultiReferenceAnnotationOptions options) => m_elements = options.GetElementsToDimension();

        public MultiReferenceAnnotationOptions GetMultiReferenceAnnotationOptions()
        {
            var options = new MultiReferenceAnnotationOptions();
            options.SetElementsToDimension(m_elements);
            return options;
        }

        public void SetMultiReferenceAnnotationOptions(MultiReferenceAnnotationOptions options)
        {
            ICollection<ElementId> old = m_elements;
            Modify(() => m_elements = old);
            m_elements = options.GetElementsToDimension();
        }
    }
}
