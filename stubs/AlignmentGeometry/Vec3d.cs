// Stand-in for the alignment geometry engine: Vec3d, a 3D point or vector.
namespace Aec.AlignmentCLR
{
    public class Vec3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        internal void Set(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
