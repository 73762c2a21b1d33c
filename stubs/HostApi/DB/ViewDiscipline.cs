// Stand-in for the CAD host's data-model API: ViewDiscipline, a view's discipline.
namespace Autodesk.Revit.DB
{
    public enum ViewDiscipline
    {
        Architectural,
        Structural,
        Mechanical,
        Electrical,
        Plumbing,
        Coordination
    }
}
