// Stand-in for the CAD host's data-model API: TargetRebarConstraintType, the part of another rebar a constraint targets.
namespace Autodesk.Revit.DB.Structure
{
    public enum TargetRebarConstraintType
    {
        RebarPlane = 0,
        StartOfBar = 1,
        EndOfBar = 2,
        Edge = 3,
        OutOfPlaneExtent = 4,
        BarBend = 5,
        HookBend = 6,
        OppositeEdgeOffset = 7,
    }
}
