// Stand-in for the CAD host's data-model API: DirectShapeType, the type of direct shapes: geometry by view kind.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class DirectShapeType : ElementType
    {
        private readonly Dictionary<DirectShapeTargetViewType, List<GeometryObject>> m_shapes = new Dictionary<DirectShapeTargetViewType, List<GeometryObject>>();

        public static DirectShapeType Create(Document document, string name, ElementId categoryId, DirectShapeTypeOptions options)
        {
            if (!options.AllowDuplicateNames && new FilteredElementCollector(document).OfClass(typeof(DirectShapeType)).Any(t => t.Name == name))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "A direct shape type of this name exists already.", "name");
            // The category name here is the enum member's name; the host gives the category's
            // display name.
            var type = new DirectShapeType { Name = name, Category = new Category(categoryId, ((BuiltInCategory)categoryId.Value).ToString()) };
            return document.CreateElement(type);
        }

        /// <summary>The geometry for the kind of view.</summary>
        public IList<GeometryObject> GetShape(DirectShapeTargetViewType targetViewType) =>
            m_shapes.TryGetValue(targetViewType, out var shape) ? new List<GeometryObject>(shape) : new List<GeometryObject>();

        public void AppendShape(IList<GeometryObject> geometry, DirectShapeTargetViewType targetViewType) =>
            Replace(targetViewType, GetShape(targetViewType).Concat(geometry).ToList());

        public void SetShape(IList<GeometryObject> geometry) => Replace(DirectShapeTargetViewType.Model, new List<GeometryObject>(geometry));

        public void SetShape(ViewShapeBuilder builder) => Replace(builder.TargetViewType, new List<GeometryObject>(builder.Geometry));

        private void Replace(DirectShapeTargetViewType targetViewType, List<GeometryObject> shape)
        {
            List<GeometryObject> old = m_shapes.TryGetValue(targetViewType, out var o) ? o : null;
            Modify(() => { if (old == null) m_shapes.Remove(targetViewType); else m_shapes[targetViewType] = old; });
            m_shapes[targetViewType] = shape;
        }
    }
}
