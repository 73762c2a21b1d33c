// Stand-in for the CAD host's data-model API: FamilyHostingBehavior, what a family's instances are hosted by.
namespace Autodesk.Revit.DB
{
    public enum FamilyHostingBehavior
    {
        None,
        Wall,
        Floor,
        Ceiling,
        Roof,
        Face
    }
}
