// Stand-in for the CAD host's data-model API: Room.
namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
    }
}
