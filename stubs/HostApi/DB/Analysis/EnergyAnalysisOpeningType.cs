// Stand-in for the CAD host's data-model API: EnergyAnalysisOpeningType, the kind of an energy model opening.
namespace Autodesk.Revit.DB.Analysis
{
    public enum EnergyAnalysisOpeningType
    {
        Door,
        Window,
        Skylight,
        Air
    }
}
