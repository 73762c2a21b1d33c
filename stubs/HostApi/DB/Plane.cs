// Stand-in for the CAD host's data-model API: Plane.
namespace Autodesk.Revit.DB
{
    public class Plane : Surface
    {
        public XYZ Origin { get; set; } = XYZ.Zero;

        public XYZ Normal { get; set; } = XYZ.BasisZ;

        private XYZ m_xVec;

        /// <summary>The plane's first axis: as created, else a unit vector square to the normal.</summary>
        public XYZ XVec => m_xVec != null && System.Math.Abs(m_xVec.DotProduct(Normal)) < 1.0e-9 ? m_xVec
            : (System.Math.Abs(Normal.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX).CrossProduct(Normal).Normalize();

        public XYZ YVec => Normal.CrossProduct(XVec);

        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3) =>
            CreateByNormalAndOrigin(point2.Subtract(point1).CrossProduct(point3.Subtract(point1)), point1);

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY) =>
            new Plane { Origin = origin, Normal = basisX.CrossProduct(basisY).Normalize(), m_xVec = basisX.Normalize() };

        /// <summary>The point's coordinates in the plane and its signed distance from it.</summary>
        public override void Project(XYZ point, out UV uv, out double distance)
        {
            XYZ d = point.Subtract(Origin);
            uv = new UV(d.DotProduct(XVec), d.DotProduct(YVec));
            distance = d.DotProduct(Normal);
        }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) => normal.IsZeroLength()
            ? throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The normal is zero.", "normal")
            : new Plane { Normal = normal.Normalize(), Origin = origin };
    }
}
