// Stand-in for the steel automation COM library: a notch (polygon or circle) cut into a plate.
namespace AstSTEELAUTOMATIONLib
{
    public class PlateContourNotch : AstObject
    {
        public PlateContourNotch(DSCGEOMCOMLib.AugPolygon3d contour, double radius) : base(eClassType.kPlateContourNotch) { Contour = contour; Radius = radius; }
        public DSCGEOMCOMLib.AugPolygon3d Contour { get; }
        public double Radius { get; }
        public override string Describe() => Radius > 0 ? $"circular notch r={Radius} in {Owner?.Handle}" : $"contour notch in {Owner?.Handle}";
    }
}
