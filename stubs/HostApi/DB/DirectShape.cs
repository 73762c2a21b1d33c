// Stand-in for the CAD host's data-model API: DirectShape, an element holding the geometry given to it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class DirectShape : Element
    {
        private List<GeometryObject> m_shape = new List<GeometryObject>();

        public static DirectShape CreateElement(Document document, ElementId categoryId) =>
            document.Create(new DirectShape { Category = new Category(categoryId, ((BuiltInCategory)categoryId.Value).ToString()) });

        public void AppendShape(IList<GeometryObject> geometry)
        {
            List<GeometryObject> old = m_shape;
            Modify(() => m_shape = old);
            m_shape = old.Concat(geometry).ToList();
        }

        /// <summary>The box around the shape's solids, or null when it holds none.</summary>
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            var boxes = m_shape.OfType<Solid>().Select(s => s.GetBoundingBox()).ToList();
            return boxes.Count == 0 ? null : new BoundingBoxXYZ
            {
                Min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z)),
                Max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z))
            };
        }
    }
}
