// Stand-in for the CAD host's data-model API: RebarConstraintType, what a rebar handle is constrained to.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarConstraintType
    {
        FixedDistanceToHostFace = 0,
        ToCover = 1,
        ToOtherRebar = 2,
        ToSurface = 3,
    }
}
