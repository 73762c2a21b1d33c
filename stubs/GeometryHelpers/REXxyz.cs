// Replacement of the geometry helper library (REX.Common): REXxyz, a point or vector.
namespace REX.Common
{
    public class REXxyz
    {
        public double x;
        public double y;
        public double z;

        public REXxyz()
        {
        }

        public REXxyz(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static REXxyz operator +(REXxyz a, REXxyz b) => new REXxyz(a.x + b.x, a.y + b.y, a.z + b.z);

        public static REXxyz operator -(REXxyz a, REXxyz b) => new REXxyz(a.x - b.x, a.y - b.y, a.z - b.z);

        public static REXxyz operator *(double s, REXxyz a) => new REXxyz(s * a.x, s * a.y, s * a.z);

        public double Dot(REXxyz other) => x * other.x + y * other.y + z * other.z;

        public REXxyz Cross(REXxyz other) => new REXxyz(y * other.z - z * other.y, z * other.x - x * other.z, x * other.y - y * other.x);

        public override string ToString() => $"({x}, {y}, {z})";
    }
}
