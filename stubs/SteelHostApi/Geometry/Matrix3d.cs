// Stand-in for the steel host's managed API: a 4x4 transformation (coordinate systems, rotations, translations).
using System;
using System.Linq;

namespace Autodesk.AdvanceSteel.Geometry
{
    public class Matrix3d
    {
        private double[,] m = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };

        public Matrix3d()
        {
        }

        public static Matrix3d kIdentity => new Matrix3d();

        /// <summary>The transformation taking the first coordinate system onto the second.</summary>
        public static Matrix3d GetAlignCoordSys(Point3d fromOrigin, Vector3d fromX, Vector3d fromY, Vector3d fromZ, Point3d toOrigin, Vector3d toX, Vector3d toY, Vector3d toZ)
        {
            Matrix3d from = new Matrix3d().SetCoordSystem(fromOrigin, new Vector3d(fromX).Normalize(), new Vector3d(fromY).Normalize(), new Vector3d(fromZ).Normalize()).Invert();
            return new Matrix3d().SetCoordSystem(toOrigin, new Vector3d(toX).Normalize(), new Vector3d(toY).Normalize(), new Vector3d(toZ).Normalize()).Multiply(from);
        }

        public Matrix3d(Matrix3d other)
        {
            m = (double[,])other.m.Clone();
        }

        internal double[] Apply(double x, double y, double z, double w)
        {
            var r = new double[3];
            for (int i = 0; i < 3; i++) r[i] = m[i, 0] * x + m[i, 1] * y + m[i, 2] * z + m[i, 3] * w;
            return r;
        }

        /// <summary>The matrix taking the world axes to the given system.</summary>
        public Matrix3d SetCoordSystem(Point3d origin, Vector3d xAxis, Vector3d yAxis, Vector3d zAxis)
        {
            m = new double[,] { { xAxis.x, yAxis.x, zAxis.x, origin.x }, { xAxis.y, yAxis.y, zAxis.y, origin.y }, { xAxis.z, yAxis.z, zAxis.z, origin.z }, { 0, 0, 0, 1 } };
            return this;
        }

        public void GetCoordSystem(out Point3d origin, out Vector3d xAxis, out Vector3d yAxis, out Vector3d zAxis)
        {
            origin = new Point3d(m[0, 3], m[1, 3], m[2, 3]);
            xAxis = new Vector3d(m[0, 0], m[1, 0], m[2, 0]);
            yAxis = new Vector3d(m[0, 1], m[1, 1], m[2, 1]);
            zAxis = new Vector3d(m[0, 2], m[1, 2], m[2, 2]);
        }

        public Matrix3d SetToTranslation(Vector3d v)
        {
            m = new double[,] { { 1, 0, 0, v.x }, { 0, 1, 0, v.y }, { 0, 0, 1, v.z }, { 0, 0, 0, 1 } };
            return this;
        }

        /// <summary>A rotation by the angle about the axis through the center.</summary>
        public Matrix3d SetToRotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d ex = new Vector3d(1, 0, 0).RotateBy(angle, axis), ey = new Vector3d(0, 1, 0).RotateBy(angle, axis), ez = new Vector3d(0, 0, 1).RotateBy(angle, axis);
            Point3d moved = new Point3d(0, 0, 0).Add(center.Subtract(new Point3d()).Subtract(new Vector3d(ex).Multiply(center.x).Add(new Vector3d(ey).Multiply(center.y)).Add(new Vector3d(ez).Multiply(center.z))));
            return SetCoordSystem(moved, ex, ey, ez);
        }

        /// <summary>This matrix applied after the other.</summary>
        public Matrix3d Multiply(Matrix3d other)
        {
            var r = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++) r[i, j] += m[i, k] * other.m[k, j];
            m = r;
            return this;
        }

        public Matrix3d PreMultiply(Matrix3d other)
        {
            Matrix3d copy = new Matrix3d(other);
            copy.Multiply(this);
            m = copy.m;
            return this;
        }

        /// <summary>Inverse of a rigid transformation (rotation and translation).</summary>
        public Matrix3d Invert()
        {
            // Only the 3x3 block is transposed, and the translation is carried back through it.
            // The result is therefore the inverse only for rotation plus translation, while the
            // host's Invert is not limited to such matrices.
            var r = new double[4, 4];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++) r[i, j] = m[j, i];
                r[i, 3] = -(m[0, i] * m[0, 3] + m[1, i] * m[1, 3] + m[2, i] * m[2, 3]);
            }
            r[3, 3] = 1;
            m = r;
            return this;
        }

        public Matrix3d GetInverse() => new Matrix3d(this).Invert();

        /// <summary>True when the transformation turns a right-handed system into a left-handed one.</summary>
        public bool IsMirroring()
        {
            double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0]) + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            return det < 0;
        }

        /// <summary>Sets the translation part, keeping the rotation.</summary>
        public Matrix3d SetTranslation(Vector3d v)
        {
            m[0, 3] = v.x;
            m[1, 3] = v.y;
            m[2, 3] = v.z;
            return this;
        }

        public static Matrix3d GetRotation(double angle, Vector3d axis) => new Matrix3d().SetToRotation(angle, axis, new Point3d());

        public static Matrix3d GetRotation(double angle, Vector3d axis, Point3d center) => new Matrix3d().SetToRotation(angle, axis, center);

        public static Matrix3d GetTranslation(Vector3d v) => new Matrix3d().SetToTranslation(v);

        /// <summary>a * b: b applied first, then a.</summary>
        public static Matrix3d operator *(Matrix3d a, Matrix3d b) => new Matrix3d(a).Multiply(b);

        /// <summary>The reflection in the plane.</summary>
        public static Matrix3d GetMirroring(Plane plane)
        {
            Vector3d n = new Vector3d(plane.Normal).Normalize();
            Func<Vector3d, Vector3d> reflect = v => v - n * (2 * v.DotProduct(n));
            Vector3d o = n * (2 * (plane.PointOnPlane - new Point3d()).DotProduct(n));
            return new Matrix3d().SetCoordSystem(new Point3d(o.x, o.y, o.z), reflect(Vector3d.kXAxis), reflect(Vector3d.kYAxis), reflect(Vector3d.kZAxis));
        }

        public Matrix3d SetToRotation(double angle, Vector3d axis) => SetToRotation(angle, axis, new Point3d());

        /// <summary>Becomes this * other (the other applied first).</summary>
        public Matrix3d PostMultBy(Matrix3d other) => Multiply(other);

        /// <summary>The 4x4 values, row by row.</summary>
        public double[][] Values
        {
            get => Enumerable.Range(0, 4).Select(i => Enumerable.Range(0, 4).Select(j => m[i, j]).ToArray()).ToArray();
            set
            {
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 4; j++)
                        m[i, j] = value[i][j];
            }
        }
    }
}
