// Stand-in for the central-model server's storage services: OriginalElementId, an element's number in the episode that made it.
namespace DataStorageServices
{
    public class OriginalElementId
    {
        public OriginalElementId(long value)
        {
            Value = value;
        }

        public long Value { get; }
    }
}
