// Stand-in for the CAD host's data-model API: UnitSystem, metric or imperial units.
namespace Autodesk.Revit.DB
{
    public enum UnitSystem
    {
        Metric,
        Imperial
    }
}
