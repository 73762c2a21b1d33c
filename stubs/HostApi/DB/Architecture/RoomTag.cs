// Stand-in for the CAD host's data-model API: RoomTag.
namespace Autodesk.Revit.DB.Architecture
{
    public class RoomTag : SpatialElementTag
    {
        public Room Room => Tagged<Room>();
    }
}
