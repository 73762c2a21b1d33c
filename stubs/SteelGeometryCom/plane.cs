// Stand-in for the steel host's geometry COM library: an infinite plane through a point with a normal.
using System;

namespace DSCGEOMCOMLib
{
    public class plane : AstSTEELAUTOMATIONLib.IPlane
    {
        public Point3d PointOnPlane { get; } = new Point3dClass();
        public Vector3d Normal { get; } = new Vector3dClass();

        public void CreateFromPointAndNormal(Point3d inPoint, Vector3d inNormal)
        {
            PointOnPlane.setFrom(inPoint);
            Normal.setFrom(inNormal);
            Normal.Normalize();
        }

        public double DistanceTo(Point3d pt) => Math.Abs(pt.Subtract(PointOnPlane).DotProduct(Normal));
        public bool PointIsOnPlaneTol(Point3d pt, double tol) => DistanceTo(pt) <= tol;
        public bool IsPointOnPlane(Point3d pt) => PointIsOnPlaneTol(pt, 1e-6);
    }
}
