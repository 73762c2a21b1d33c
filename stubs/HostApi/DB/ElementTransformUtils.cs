// Stand-in for the CAD host's data-model API: ElementTransformUtils, copies elements.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            Element element = document.GetElement(elementToCopy) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element does not exist in the document.", "elementToCopy");
            return new List<ElementId> { document.Create(element.CopyElement(translation)).Id };
        }
    }
}
