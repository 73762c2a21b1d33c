// Stand-in for the CAD host's data-model API: RebarLayoutRule, how the bars of a set are laid out.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarLayoutRule
    {
        Single = 0,
        FixedNumber = 1,
        MaximumSpacing = 2,
        NumberWithSpacing = 3,
        MinimumClearSpacing = 4,
        Arrangement = 5,
        Perimeter = 6,
        CustomSpacing = 7,
        ArrayLength = 8,
        MaximumSpacingAlongPath = 9,
    }
}
