// Stand-in for the CAD host's data-model API: EnergyAnalysisZone, a zone of the energy model.
namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyAnalysisZone : Element
    {
    }
}
