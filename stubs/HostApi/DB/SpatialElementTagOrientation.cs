// Stand-in for the CAD host's data-model API: SpatialElementTagOrientation, the orientation of a room or space tag.
namespace Autodesk.Revit.DB
{
    public enum SpatialElementTagOrientation
    {
        Horizontal,
        Vertical,
        Model
    }
}
