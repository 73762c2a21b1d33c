// Stand-in for the CAD host's data-model API: ElementTransformUtils, copies elements.
using System.Collections.Generic;
using System.Linq;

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
            // Only elements with a point or curve location move here; others stay where they are,
            // whereas the host also moves elements such as floors.
            if (element.Location is LocationPoint point)
                point.Point = transform.OfPoint(point.Point);
            else if (element.Location is LocationCurve curve)
                curve.Curve = curve.Curve.CreateTransformed(transform);
        }

        /// <summary>Copies the elements into the same document, placed by the transform.</summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            // Unlike the host, which copies between documents, this stub throws when the two
            // documents differ.
            if (sourceDocument != destinationDocument)
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The stand-in copies within one document only.");
            var copies = new List<ElementId>();
            foreach (ElementId id in elementsToCopy)
            {
                ElementId copy = CopyElement(sourceDocument, id, XYZ.Zero).Single();
                TransformElement(sourceDocument, copy, transform);
                if (sourceDocument.GetElement(copy) is ImportInstance import) import.Transform = transform.Multiply(import.Transform);
                copies.Add(copy);
            }
            return copies;
        }

        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation)
        {
            foreach (ElementId id in elementsToMove)
            {
                MoveElement(document, id, translation);
                if (document.GetElement(id) is ImportInstance import) import.Transform = Transform.CreateTranslation(translation).Multiply(import.Transform);
            }
        }

        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            Element element = document.GetElement(elementToCopy) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element does not exist in the document.", "elementToCopy");
            // This always returns one id; the host's list can also hold copies of dependent
            // elements.
            return new List<ElementId> { document.CreateElement(element.CopyElement(translation)).Id };
        }
    }
}
