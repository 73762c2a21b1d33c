// Stand-in for the steel host's geometry COM library: a point with real arithmetic.
using System;

namespace DSCGEOMCOMLib
{
    public class Point3d : IPoint3d, AstSTEELAUTOMATIONLib.IPoint3d
    {
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }

        public double DistanceTo(Point3d target) => Subtract(target).Length;

        public Vector3d Subtract(Point3d Subtracter)
        {
            var v = new Vector3dClass();
            v.Create(x - Subtracter.x, y - Subtracter.y, z - Subtracter.z);
            return v;
        }

        public void Create(double dfX, double dfY, double dfZ) { x = dfX; y = dfY; z = dfZ; }
        public void Add(Vector3d VectorToAdd) { x += VectorToAdd.x; y += VectorToAdd.y; z += VectorToAdd.z; }
        public void TransformBy(Matrix3d TransformMatrix) => (x, y, z) = TransformMatrix.Map(x, y, z, 1);

        /// <summary>Moves the point along projDir onto the plane.</summary>
        public void Project(plane targetPlane, Vector3d projDir)
        {
            double denom = projDir.DotProduct(targetPlane.Normal);
            if (Math.Abs(denom) < 1e-12) throw new InvalidOperationException("Direction is parallel to the plane");
            var d = targetPlane.PointOnPlane.Subtract(this);
            double t = d.DotProduct(targetPlane.Normal) / denom;
            Create(x + projDir.x * t, y + projDir.y * t, z + projDir.z * t);
        }

        public void orthoProject(plane targetPlane) => Project(targetPlane, targetPlane.Normal);
        public void setFrom(Point3d targetPnt) => Create(targetPnt.x, targetPnt.y, targetPnt.z);
        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
    }
}
