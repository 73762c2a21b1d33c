// Stand-in for the CAD host's data-model API: GeometryInstance, a family symbol's geometry placed by a transform.
namespace Autodesk.Revit.DB
{
    public class GeometryInstance : GeometryObject
    {
        public GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            SymbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public GeometryElement SymbolGeometry { get; }

        public Transform Transform { get; }

        /// <summary>The id of the symbol's geometry; null when the instance has no symbol.</summary>
        public SymbolGeometryId SymbolGeometryId { get; set; }

        public SymbolGeometryId GetSymbolGeometryId() => SymbolGeometryId;

        /// <summary>The symbol's geometry placed by the transform (curves are moved; solids only when the transform is the identity).</summary>
        public GeometryElement GetInstanceGeometry() => Transform == null || Transform.IsIdentity ? SymbolGeometry
            : new GeometryElement(System.Linq.Enumerable.Select(SymbolGeometry, g => g is Curve curve ? curve.CreateTransformed(Transform)
                : throw new System.NotSupportedException("The stand-in moves only curves of instance geometry.")));
    }
}
