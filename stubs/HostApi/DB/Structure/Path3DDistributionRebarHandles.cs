// Stand-in for the CAD host's data-model API: Path3DDistributionRebarHandles, the custom handles of a 3D-path rebar set by tag.
namespace Autodesk.Revit.DB.Structure
{
    public enum Path3DDistributionRebarHandles
    {
        DistributionPath = 2,
        StartDistributionPath = 3,
        EndDistributionPath = 4,
        OrientationPlane = 5
    }
}
