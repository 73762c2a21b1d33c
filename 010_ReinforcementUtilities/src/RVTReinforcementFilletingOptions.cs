/*
 * Names three filleting options: fillets, drawn arcs or untrimmed segments.
 */
namespace ReinforcementUtilities
{
    public enum RVTReinforcementFilletingOptions
    {
        IncludeFillets,
        IncludeDrawnArcs,
        UntrimmedSegments,
    }
}
