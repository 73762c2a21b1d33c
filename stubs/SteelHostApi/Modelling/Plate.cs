// Stand-in for the steel host's modelling API: a rectangular plate in a plane.
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Plate : AtomicElement
    {
        public Plate(Plane plane, Point3d center, double length, double width)
        {
            PlatePlane = plane;
            Center = new Point3d(center);
            Length = length;
            Width = width;
        }

        public Plane PlatePlane { get; }
        public Point3d Center { get; }
        public double Length { get; }
        public double Width { get; }
        public double Thickness { get; set; } = 10;

        public override eObjectType Type() => eObjectType.kPlate;

        /// <summary>The plate's coordinate system: origin at its centre, z along its normal.</summary>
        public Matrix3d GetDefinitionPlaneCS()
        {
            Vector3d z = new Vector3d(PlatePlane.Normal);
            Vector3d x = z.GetPerpVector().Normalize();
            return new Matrix3d().SetCoordSystem(Center, x, z.CrossProduct(x), z);
        }

        public override string ToString() => base.ToString() + " " + Length + "x" + Width + " at " + Center;
    }
}
