// Stand-in for the CAD host's data-model API: LoadCombinationType, how a load combination joins its components.
namespace Autodesk.Revit.DB.Structure
{
    public enum LoadCombinationType
    {
        Combination,
        Envelope,
        /// <summary>The older name of Combination.</summary>
        Linear = Combination
    }
}
