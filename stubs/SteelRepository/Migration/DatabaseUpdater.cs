// Stand-in for the steel host's database repository library: brings the steel databases to the current version (they ship current here).
namespace ASRepository.Migration
{
    public class DatabaseUpdater
    {
        public static DatabaseUpdater Instance { get; } = new DatabaseUpdater();

        public int Updates { get; private set; }

        public void UpdateAllASDatabases() => Updates++;

        public void PatchAllASDatabases() => Updates++;
    }
}
