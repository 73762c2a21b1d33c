// Stand-in for the CAD host's data-model API: AnnotationMultipleAlignmentUtils, outlines and moves of text notes and tags.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class AnnotationMultipleAlignmentUtils
    {
        public static bool ElementSupportsMultiAlign(Element element) => element is TextNote || element is IndependentTag;

        /// <summary>
        /// The four corners of the annotation's outline in model coordinates: from its location point (the top-left
        /// corner) by its "Width" to the right and its "Height" down.
        /// </summary>
        public static IList<XYZ> GetAnnotationOutlineWithoutLeaders(Element element)
        {
            if (!ElementSupportsMultiAlign(element) || element.Location is not LocationPoint location)
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element is not an annotation with an outline.", "element");
            }

            XYZ p = location.Point;
            double width = Size(element, "Width"), height = Size(element, "Height");
            return new List<XYZ> { p, new XYZ(p.X + width, p.Y, p.Z), new XYZ(p.X + width, p.Y - height, p.Z), new XYZ(p.X, p.Y - height, p.Z) };
        }

        /// <summary>Moves the annotation; its leaders keep their ends on the elements they point to.</summary>
        public static void MoveWithAnchoredLeaders(Element element, XYZ moveVector)
        {
            if (!ElementSupportsMultiAlign(element) || element.Location is not LocationPoint location)
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The element is not an annotation that can move.", "element");
            }

            location.Point = location.Point.Add(moveVector);
        }

        private static double Size(Element element, string name)
        {
            Parameter p = element.GetOrderedParameters().FirstOrDefault(q => q.Definition.Name == name);
            return p == null ? 0 : p.StorageType == StorageType.Integer ? p.AsInteger() : p.AsDouble();
        }
    }
}
