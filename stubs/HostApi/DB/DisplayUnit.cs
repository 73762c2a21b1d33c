// Stand-in for the CAD host's data-model API: DisplayUnit, the unit system a model is shown in.
namespace Autodesk.Revit.DB
{
    public enum DisplayUnit
    {
        IMPERIAL,
        METRIC
    }
}
