// Stand-in for the CAD host's data-model API: ElementTransformUtils, copies elements.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation) =>
            TransformElement(document, elementToMove, Transform.CreateTranslation(translation));

        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle) =>
            TransformElement(document, elementToRotate, Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));

        private static void TransformElement(Document document, ElementId id, Transform transform)
        {
            Element element = document.GetElement(id) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element does not exist in the document.", "elementToMove");
            if (element.Location is LocationPoint point)
                point.Point = transform.OfPoint(point.Point);
            else if (element.Location is LocationCurve curve)
                curve.Curve = curve.Curve.CreateTransformed(transform);
        }

        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            Element element = document.GetElement(elementToCopy) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element does not exist in the document.", "elementToCopy");
            return new List<ElementId> { document.Create(element.CopyElement(translation)).Id };
        }
    }
}
