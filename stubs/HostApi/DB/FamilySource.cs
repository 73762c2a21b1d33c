// Stand-in for the CAD host's data-model API: FamilySource.
namespace Autodesk.Revit.DB
{
    public enum FamilySource
    {
        Family,
        Project
    }
}
