// Stand-in for the CAD host's data-model API: ViewFamily (the members the parts name).
namespace Autodesk.Revit.DB
{
    public enum ViewFamily
    {
        Invalid,
        ThreeDimensional,
        Drafting,
        FloorPlan,
        Section,
        Sheet
    }
}
