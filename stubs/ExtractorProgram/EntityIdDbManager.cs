// Stand-in for the model extractor program's libraries: EntityIdDbManager, the object id database of an extraction.
namespace RVT2LMV
{
    public class EntityIdDbManager : IDbManagerBase
    {
        public EntityIdDbManager(string path) => Path = path;

        public string Path { get; }
    }
}
