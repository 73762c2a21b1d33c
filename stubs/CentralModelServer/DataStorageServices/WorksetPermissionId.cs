// Stand-in for the central-model server's storage services: WorksetPermissionId, the id a workset permission is held under.
namespace DataStorageServices
{
    public class WorksetPermissionId
    {
        public WorksetPermissionId(GUIDValue guid)
        {
            Guid = guid;
        }

        public GUIDValue Guid { get; }
    }
}
