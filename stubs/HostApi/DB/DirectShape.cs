// Stand-in for the CAD host's data-model API: DirectShape, an element holding the geometry given to it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class DirectShape : Element
    {
        private List<GeometryObject> m_shape = new List<GeometryObject>();
        private Transform m_directContextTransform = Transform.Identity;

        /// <summary>The transform its direct-context drawing is placed with.</summary>
        public Transform GetDirectContextTransform() => new Transform(m_directContextTransform);

        public void SetDirectContextTransform(Transform transform) => m_directContextTransform = new Transform(transform);

        public static DirectShape CreateElement(Document document, ElementId categoryId) =>
            document.CreateElement(new DirectShape { Category = new Category(categoryId, ((BuiltInCategory)categoryId.Value).ToString()) });

        private DirectShapeOptions m_options = new DirectShapeOptions();

        public string ApplicationId { get; set; } = "";

        public string ApplicationDataId { get; set; } = "";

        public IList<GeometryObject> GetShape() => new List<GeometryObject>(m_shape);

        public DirectShapeOptions GetOptions() => m_options.Copy();

        public void SetOptions(DirectShapeOptions options) => m_options = options.Copy();

        public void SetShape(IList<GeometryObject> geometry)
        {
            List<GeometryObject> old = m_shape;
            Modify(() => m_shape = old);
            m_shape = new List<GeometryObject>(geometry);
        }

        /// <summary>The model geometry of the library's definition, moved by the transform.</summary>
        public static IList<GeometryObject> CreateGeometryInstance(Document document, string definitionId, Transform transform)
        {
            ElementId typeId = DirectShapeLibrary.GetDirectShapeLibrary(document).FindDefinitionType(definitionId);
            if (!(document.GetElement(typeId) is DirectShapeType type))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "No definition has this id.", "definitionId");
            return type.GetShape(DirectShapeTargetViewType.Model)
                .Select(g => g is Curve c ? c.CreateTransformed(transform) : g is Point p ? Point.Create(transform.OfPoint(p.Coord)) : g).ToList();
        }

        /// <summary>A direct shape of the type, showing the library definition's geometry moved by the transform.</summary>
        public static DirectShape CreateElementInstance(Document document, ElementId typeId, ElementId categoryId, string definitionId, Transform transform)
        {
            DirectShape shape = CreateElement(document, categoryId);
            shape.TypeId = typeId;
            shape.m_shape = CreateGeometryInstance(document, definitionId, transform).ToList();
            return shape;
        }

        public void AppendShape(IList<GeometryObject> geometry)
        {
            List<GeometryObject> old = m_shape;
            Modify(() => m_shape = old);
            m_shape = old.Concat(geometry).ToList();
        }

        /// <summary>The box around the shape's solids, or null when it holds none.</summary>
        public override BoundingBoxXYZ get_BoundingBox(View view) =>
            BoundingBoxXYZ.Around(m_shape.OfType<Solid>().Select(s => s.GetBoundingBox()).SelectMany(b => new[] { b.Min, b.Max }));
    }
}
