// Stand-in for the steel host's bill-of-materials extraction: an extracted plate (also slabs, walls, footings).
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomPlateItem : BomItem
    {
        public double Thickness { get; set; }
        public double Width { get; set; }
        public double Area1 { get; set; }
        public double ContourLength { get; set; }
    }
}
