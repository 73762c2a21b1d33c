// Stand-in for the CAD host's data-model API: ElementOnPhaseStatus, where an element stands in a phase.
namespace Autodesk.Revit.DB
{
    public enum ElementOnPhaseStatus
    {
        None,
        NotApplicable,
        Temporary,
        Future,
        Past,
        Demolished,
        New,
        Existing
    }
}
