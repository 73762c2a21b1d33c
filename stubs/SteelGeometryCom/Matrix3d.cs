// Stand-in for the steel host's geometry COM library: a 4x4 affine transformation matrix.
namespace DSCGEOMCOMLib
{
    public class Matrix3d
    {
        /// <summary>Row-major; a point p maps to M·p (column vectors, translation in the last column).</summary>
        internal readonly double[,] M = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };

        public void SetToIdentity()
        {
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) M[i, j] = i == j ? 1 : 0;
        }

        /// <summary>The inverse of a rigid or affine transform (3x3 part inverted, translation mapped back).</summary>
        public Matrix3d Inverse
        {
            get
            {
                var r = new Matrix3dClass();
                double a = M[0, 0], b = M[0, 1], c = M[0, 2], d = M[1, 0], e = M[1, 1], f = M[1, 2], g = M[2, 0], h = M[2, 1], k = M[2, 2];
                double det = a * (e * k - f * h) - b * (d * k - f * g) + c * (d * h - e * g);
                double[,] inv = {
                    { (e * k - f * h) / det, (c * h - b * k) / det, (b * f - c * e) / det },
                    { (f * g - d * k) / det, (a * k - c * g) / det, (c * d - a * f) / det },
                    { (d * h - e * g) / det, (b * g - a * h) / det, (a * e - b * d) / det } };
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++) r.M[i, j] = inv[i, j];
                    r.M[i, 3] = -(inv[i, 0] * M[0, 3] + inv[i, 1] * M[1, 3] + inv[i, 2] * M[2, 3]);
                }
                return r;
            }
        }

        /// <summary>Returns this · other (other applied first).</summary>
        public Matrix3d Multiply(Matrix3d other)
        {
            var r = new Matrix3dClass();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int n = 0; n < 4; n++) s += M[i, n] * other.M[n, j];
                    r.M[i, j] = s;
                }
            return r;
        }

        internal (double, double, double) Map(double x, double y, double z, double w) =>
            (M[0, 0] * x + M[0, 1] * y + M[0, 2] * z + M[0, 3] * w,
             M[1, 0] * x + M[1, 1] * y + M[1, 2] * z + M[1, 3] * w,
             M[2, 0] * x + M[2, 1] * y + M[2, 2] * z + M[2, 3] * w);
    }
}
