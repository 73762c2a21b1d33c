// Stand-in for the steel automation COM library: the interface of a bolt-hole definition.
namespace AstSTEELAUTOMATIONLib
{
    public interface IBoltHoleDefinition
    {
        eHoleType HoleType { get; set; }
        double HoleAlpha_e { get; set; }
        double HoleHeadDiameter { get; set; }
        double HoleSunkDepth { get; set; }
        double HoleTolerance { get; set; }
    }
}
