// Stand-in for the CAD host's data-model API: RebarSpliceShiftOption, which bars of a splice a splice type shifts.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarSpliceShiftOption
    {
        NoShift,
        ShiftFromDistributionPath,
        ShiftFromFreeEnd
    }
}
