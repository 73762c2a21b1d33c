// Stand-in for the steel host's modelling API: a rectangular plate in a plane.
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class Plate : PlateBase
    {
        public Plate(Plane plane, Point3d center, double length, double width)
        {
            PlatePlane = plane;
            Center = new Point3d(center);
            Length = length;
            Width = width;
        }

        /// <summary>A plate through the corner points, of the thickness.</summary>
        public Plate(Plane plane, Point3d[] corners, double thickness)
        {
            PlatePlane = plane;
            double x = 0, y = 0, z = 0;
            foreach (Point3d p in corners) { x += p.x; y += p.y; z += p.z; }
            Center = corners.Length > 0 ? new Point3d(x / corners.Length, y / corners.Length, z / corners.Length) : new Point3d(plane.Origin);
            Length = corners.Length > 1 ? corners[0].DistanceTo(corners[1]) : 0;
            Width = corners.Length > 2 ? corners[1].DistanceTo(corners[2]) : 0;
            Thickness = thickness;
        }

        /// <summary>Which side of its plane the plate's thickness lies (0 above, 1 below, 0.5 centred).</summary>
        public double Portioning { get; set; }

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
