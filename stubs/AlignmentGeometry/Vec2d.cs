// Stand-in for the alignment geometry engine: Vec2d, a 2D point or vector.
namespace Aec.AlignmentCLR
{
    public class Vec2d
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
