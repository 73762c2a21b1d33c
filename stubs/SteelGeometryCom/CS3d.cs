// Stand-in for the steel host's geometry COM library: a coordinate system (origin and three axes).
using System;

namespace DSCGEOMCOMLib
{
    public class CS3d : ICS3d, AstSTEELAUTOMATIONLib.ICS3d
    {
        private readonly Point3d m_Origin = new Point3dClass();
        private readonly Vector3d m_X = Axis(1, 0, 0), m_Y = Axis(0, 1, 0), m_Z = Axis(0, 0, 1);

        private static Vector3d Axis(double x, double y, double z)
        {
            var v = new Vector3dClass();
            v.Create(x, y, z);
            return v;
        }

        /// <summary>The origin and axes are held objects: changing what a getter returns changes the CS; setters copy.</summary>
        public Point3d Origin { get => m_Origin; set => m_Origin.setFrom(value); }
        public Vector3d XAxis { get => m_X; set => m_X.setFrom(value); }
        public Vector3d YAxis { get => m_Y; set => m_Y.setFrom(value); }
        public Vector3d ZAxis { get => m_Z; set => m_Z.setFrom(value); }

        /// <summary>The transform from this CS to world: axes as columns, origin as translation.</summary>
        public Matrix3d Matrix3d
        {
            get
            {
                var m = new Matrix3dClass();
                double[][] cols = { new[] { m_X.x, m_X.y, m_X.z }, new[] { m_Y.x, m_Y.y, m_Y.z }, new[] { m_Z.x, m_Z.y, m_Z.z }, new[] { m_Origin.x, m_Origin.y, m_Origin.z } };
                for (int j = 0; j < 4; j++) for (int i = 0; i < 3; i++) m.M[i, j] = cols[j][i];
                return m;
            }
            set
            {
                var m = value.M;
                m_X.Create(m[0, 0], m[1, 0], m[2, 0]);
                m_Y.Create(m[0, 1], m[1, 1], m[2, 1]);
                m_Z.Create(m[0, 2], m[1, 2], m[2, 2]);
                m_Origin.Create(m[0, 3], m[1, 3], m[2, 3]);
            }
        }

        private static void Turn(Vector3d a, Vector3d b, double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            double ax = a.x, ay = a.y, az = a.z;
            a.Create(c * ax + s * b.x, c * ay + s * b.y, c * az + s * b.z);
            b.Create(-s * ax + c * b.x, -s * ay + c * b.y, -s * az + c * b.z);
        }

        /// <summary>Each rotation turns the CS about its own axis, counter-clockwise seen from the axis tip.</summary>
        public void RotateCSAroundX(double AngleVal) => Turn(m_Y, m_Z, AngleVal);
        public void RotateCSAroundY(double AngleVal) => Turn(m_Z, m_X, AngleVal);
        public void RotateCSAroundZ(double AngleVal) => Turn(m_X, m_Y, AngleVal);

        /// <summary>Moves the origin by a vector given in this CS's own axes.</summary>
        public void TranslateCS(Vector3d TranslationVect)
        {
            var t = TranslationVect;
            m_Origin.Create(m_Origin.x + t.x * m_X.x + t.y * m_Y.x + t.z * m_Z.x,
                            m_Origin.y + t.x * m_X.y + t.y * m_Y.y + t.z * m_Z.y,
                            m_Origin.z + t.x * m_X.z + t.y * m_Y.z + t.z * m_Z.z);
        }

        /// <summary>Turns a member CS (X along the member) into its cross-section form: the old Y and Z become X and Y.</summary>
        public void ChangeCS2XY()
        {
            var oldX = Axis(m_X.x, m_X.y, m_X.z);
            m_X.setFrom(m_Y);
            m_Y.setFrom(m_Z);
            m_Z.setFrom(oldX);
        }

        public void setFrom(CS3d targetCS)
        {
            m_Origin.setFrom(targetCS.Origin);
            m_X.setFrom(targetCS.XAxis);
            m_Y.setFrom(targetCS.YAxis);
            m_Z.setFrom(targetCS.ZAxis);
        }

        public override string ToString() => $"CS[O{m_Origin} X{m_X} Y{m_Y} Z{m_Z}]";
    }
}
