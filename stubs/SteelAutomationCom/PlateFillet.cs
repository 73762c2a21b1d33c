// Stand-in for the steel automation COM library: a fillet at a plate corner.
namespace AstSTEELAUTOMATIONLib
{
    public class PlateFillet : AstObject
    {
        public PlateFillet(double radius, eFilletTypes kind, int corner) : base(eClassType.kPlateFeatVertFillet) { Radius = radius; Kind = kind; Corner = corner; }
        public double Radius { get; }
        public eFilletTypes Kind { get; }
        public int Corner { get; }
        public override string Describe() => $"fillet r={Radius} at corner {Corner} of {Owner?.Handle}";
    }
}
