// Stand-in for the CAD host's data-model API: ToleranceType, the tolerances of the physical-to-analytical automation.
namespace Autodesk.Revit.DB.Structure
{
    public enum ToleranceType
    {
        InPlan,
        ColumnsWalls,
        Floors,
        Beams,
        InPlanPanels
    }
}
