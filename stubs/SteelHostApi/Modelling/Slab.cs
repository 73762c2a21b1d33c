// Stand-in for the steel host's modelling API: Slab.
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Slab : PlateBase
    {
        /// <summary>A rectangle of the length and width centred on the point, in the plane.</summary>
        public Slab(Geometry.Plane plane, Geometry.Point3d center, double length, double width)
        {
            plane.GetCoordSystem(out Geometry.Point3d o, out Geometry.Vector3d x, out Geometry.Vector3d y, out Geometry.Vector3d z);
            CS = new Geometry.Matrix3d().SetCoordSystem(center, x, y, z);
            Length = length;
            Width = width;
        }

        public double Length { get; set; }
        public double Width { get; set; }

        public override bool IsKindOf(eObjectType type) => type == eObjectType.kPlSlabWall || base.IsKindOf(type);
    }
}
