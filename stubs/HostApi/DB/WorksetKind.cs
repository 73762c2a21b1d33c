// Stand-in for the CAD host's data-model API: WorksetKind.
namespace Autodesk.Revit.DB
{
    public enum WorksetKind
    {
        OtherWorkset,
        UserWorkset,
        FamilyWorkset,
        StandardWorkset,
        ViewWorkset
    }
}
