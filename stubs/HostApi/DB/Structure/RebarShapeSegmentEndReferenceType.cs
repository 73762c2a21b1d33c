// Stand-in for the CAD host's data-model API: RebarShapeSegmentEndReferenceType, how a segment end is referenced.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarShapeSegmentEndReferenceType
    {
        Straight = 0,
        Exterior = 1,
    }
}
