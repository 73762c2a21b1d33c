// Stand-in for the central-model server's storage services: ElementPermissionId, the id an element permission is held under.
namespace DataStorageServices
{
    public class ElementPermissionId
    {
        public ElementPermissionId(GUIDValue episode, OriginalElementId elementId)
        {
            Episode = episode;
            ElementId = elementId;
        }

        public GUIDValue Episode { get; }

        public OriginalElementId ElementId { get; }
    }
}
