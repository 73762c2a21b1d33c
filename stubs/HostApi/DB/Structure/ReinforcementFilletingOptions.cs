// Stand-in for the CAD host's data-model API: ReinforcementFilletingOptions, how bends appear in bar curves.
namespace Autodesk.Revit.DB.Structure
{
    public enum ReinforcementFilletingOptions
    {
        IncludeComputedArcs = 0,
        IncludeDrawnArcs = 1,
        None = 2,
    }
}
