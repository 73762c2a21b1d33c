// Stand-in for the CAD host's data-model API: RebarTerminationOrientation, the side a bar termination turns to.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarTerminationOrientation
    {
        Left = 1,
        Right = -1,
    }
}
