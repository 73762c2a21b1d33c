// Stand-in for the steel automation COM library: a polygonal notch cut into a beam end.
namespace AstSTEELAUTOMATIONLib
{
    public class BeamMultiContourNotch : AstObject
    {
        public BeamMultiContourNotch(eBeamEnd end, DSCGEOMCOMLib.AugPolygon3d contour) : base(eClassType.kBeamMultiContourNotch) { End = end; Contour = contour; }
        public eBeamEnd End { get; }
        public DSCGEOMCOMLib.AugPolygon3d Contour { get; }
        public override string Describe() => $"contour notch at {End} of {Owner?.Handle}, {Contour.Count} corners";
    }
}
