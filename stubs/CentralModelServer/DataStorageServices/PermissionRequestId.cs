// Stand-in for the central-model server's storage services: PermissionRequestId, the id of a permission request.
namespace DataStorageServices
{
    public class PermissionRequestId
    {
        public PermissionRequestId(GUIDValue guid)
        {
            Guid = guid;
        }

        public GUIDValue Guid { get; }
    }
}
