// Stand-in for the CAD host's data-model API: RoomTag.
namespace Autodesk.Revit.DB.Architecture
{
    public class RoomTag : SpatialElementTag
    {
        public Room Room => Tagged<Room>();

        public LinkElementId TaggedRoomId => new LinkElementId(TaggedId);

        /// <summary>True when the tag's head lies in its room: here, when the room exists.</summary>
        public bool IsInRoom => Room != null;
    }
}
