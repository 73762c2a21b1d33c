// Stand-in for the steel automation COM library: the shape of the holes a bolt makes in one part.
namespace AstSTEELAUTOMATIONLib
{
    public class BoltHoleDefinitionClass : BoltHoleDefinition
    {
        public eHoleType HoleType { get; set; } = eHoleType.kHole;
        public double HoleAlpha_e { get; set; }
        public double HoleHeadDiameter { get; set; }
        public double HoleSunkDepth { get; set; }
        public double HoleTolerance { get; set; }
    }
}
