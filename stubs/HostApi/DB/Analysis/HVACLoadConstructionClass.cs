// Stand-in for the CAD host's data-model API: HVACLoadConstructionClass, how tight the building's envelope is.
namespace Autodesk.Revit.DB.Analysis
{
    public enum HVACLoadConstructionClass
    {
        Loose,
        Medium,
        Tight,
        None
    }
}
