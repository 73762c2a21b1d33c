// Stand-in for the CAD host's data-model API: RoutingPreferenceErrorLevel.
namespace Autodesk.Revit.DB
{
    public enum RoutingPreferenceErrorLevel
    {
        None = -1,
        OnlyErrors,
        ErrorsAndWarnings
    }
}
