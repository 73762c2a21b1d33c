// Stand-in for the CAD host's data-model API: RebarHandleType, the kinds of handle a rebar can be constrained by.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarHandleType
    {
        Undefined = -1,
        RebarPlane = 0,
        StartOfBar = 1,
        EndOfBar = 2,
        Edge = 3,
        OutOfPlaneExtent = 4,
        Custom = 5,
        AngleAroundBarAxis = 6,
        MultiPlanarParameter = 7,
        SlidingAlongBarAxis = 8,
    }
}
