// Stand-in for the CAD host's data-model API: PowerFactorStateType, whether a load's power factor leads or lags.
namespace Autodesk.Revit.DB.Electrical
{
    public enum PowerFactorStateType
    {
        Lagging,
        Leading
    }
}
