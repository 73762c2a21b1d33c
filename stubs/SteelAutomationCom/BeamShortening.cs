// Stand-in for the steel automation COM library: a shortening of a beam end by a plane.
namespace AstSTEELAUTOMATIONLib
{
    public class BeamShortening : AstObject
    {
        public BeamShortening(eBeamEnd end, DSCGEOMCOMLib.plane cut) : base(eClassType.kBeamShorteningClass) { End = end; Cut = cut; }
        public eBeamEnd End { get; }
        public DSCGEOMCOMLib.plane Cut { get; }
        public override string Describe() => $"shortening at {End} of {Owner?.Handle}, plane through {Cut.PointOnPlane}";
    }
}
