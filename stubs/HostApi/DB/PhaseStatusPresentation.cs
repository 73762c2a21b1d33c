// Stand-in for the CAD host's data-model API: PhaseStatusPresentation, how a phase filter shows a phase status.
namespace Autodesk.Revit.DB
{
    public enum PhaseStatusPresentation
    {
        DontShow = 0,
        ShowByCategory = 1,
        ShowOverriden = 2,
        ShowOverridden = 2
    }
}
