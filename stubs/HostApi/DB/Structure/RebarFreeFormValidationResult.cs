// Stand-in for the CAD host's data-model API: RebarFreeFormValidationResult, whether a bar a server hands back is acceptable.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarFreeFormValidationResult
    {
        Success,
        NoCurves,
        CurvesNotContinuous
    }
}
