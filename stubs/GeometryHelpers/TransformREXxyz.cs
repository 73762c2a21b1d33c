// Replacement of the geometry helper library (REX.Common.Geometry): TransformREXxyz, a coordinate system (origin and three axes).
namespace REX.Common.Geometry
{
    public class TransformREXxyz
    {
        public REXxyz Origin { get; set; } = new REXxyz();

        public REXxyz BasisX { get; set; } = new REXxyz(1, 0, 0);

        public REXxyz BasisY { get; set; } = new REXxyz(0, 1, 0);

        public REXxyz BasisZ { get; set; } = new REXxyz(0, 0, 1);
    }
}
