// Stand-in for the central-model server's storage services: EpisodeGuid, an editing episode's GUID.
namespace DataStorageServices
{
    public class EpisodeGuid
    {
        public EpisodeGuid(GUIDValue guid)
        {
            Guid = guid;
        }

        public GUIDValue Guid { get; }
    }
}
