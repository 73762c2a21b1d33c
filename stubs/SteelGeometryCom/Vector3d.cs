// Stand-in for the steel host's geometry COM library: a vector with real arithmetic.
using System;

namespace DSCGEOMCOMLib
{
    public class Vector3d : IVector3d, AstSTEELAUTOMATIONLib.IVector3d
    {
        internal const double Tol = 1e-9;
        public double x { get; set; }
        public double y { get; set; }
        public double z { get; set; }
        public double Length => Math.Sqrt(x * x + y * y + z * z);

        public bool IsParallelWith(Vector3d inVect) => CrossProduct(inVect).Length <= Tol * Length * inVect.Length + Tol;
        public bool IsCodirectionalWith(Vector3d inVect) => IsParallelWith(inVect) && DotProduct(inVect) > 0;
        public bool IsCodirectionalWithTol(Vector3d inVect, double tol) => CrossProduct(inVect).Length <= tol * Length * inVect.Length && DotProduct(inVect) > 0;
        public bool IsPerpendicularTo(Vector3d inVect) => Math.Abs(DotProduct(inVect)) <= Tol * Length * inVect.Length + Tol;
        public void Create(double dfX, double dfY, double dfZ) { x = dfX; y = dfY; z = dfZ; }
        public void TransformBy(Matrix3d TransformationMatrix) => (x, y, z) = TransformationMatrix.Map(x, y, z, 0);

        public Vector3d CrossProduct(Vector3d pV)
        {
            var r = new Vector3dClass();
            r.Create(y * pV.z - z * pV.y, z * pV.x - x * pV.z, x * pV.y - y * pV.x);
            return r;
        }

        public double DotProduct(Vector3d pV) => x * pV.x + y * pV.y + z * pV.z;
        public void Multiply(double dfValue) { x *= dfValue; y *= dfValue; z *= dfValue; }

        public void Normalize()
        {
            double l = Length;
            if (l > 0) Multiply(1 / l);
        }

        /// <summary>Drops the component along the plane normal.</summary>
        public void Project(plane projPlane)
        {
            var n = projPlane.Normal;
            double k = DotProduct(n) / n.DotProduct(n);
            Create(x - n.x * k, y - n.y * k, z - n.z * k);
        }

        public void setFrom(Vector3d targetVect) => Create(targetVect.x, targetVect.y, targetVect.z);
        public void setFromPoint(Point3d targetPnt) => Create(targetPnt.x, targetPnt.y, targetPnt.z);

        /// <summary>Angle from this vector to inVect, turning counter-clockwise about referenceVect, in [0, 2π).</summary>
        public double GetAngleWithReference(Vector3d inVect, Vector3d referenceVect)
        {
            double a = Math.Atan2(CrossProduct(inVect).DotProduct(referenceVect) / Math.Max(referenceVect.Length, Tol), DotProduct(inVect));
            return a < 0 ? a + 2 * Math.PI : a;
        }

        public double GetAngle(Vector3d inVect) => Math.Atan2(CrossProduct(inVect).Length, DotProduct(inVect));
        public void Negate() => Multiply(-1);
        public override string ToString() => $"<{x:0.###}, {y:0.###}, {z:0.###}>";
    }
}
