// Stand-in for the steel host's managed API: a 3D vector.
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public class Vector3d
    {
        public double x;
        public double y;
        public double z;

        public Vector3d()
        {
        }

        public Vector3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>True when the cross product is no longer than the vector tolerance times both lengths.</summary>
        public bool IsParallelTo(Vector3d v, Tol tol)
        {
            double cx = y * v.z - z * v.y, cy = z * v.x - x * v.z, cz = x * v.y - y * v.x;
            double len = Math.Sqrt(x * x + y * y + z * z) * Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return len > 0 && Math.Sqrt(cx * cx + cy * cy + cz * cz) <= tol.EqualVector * len;
        }
    }
}
