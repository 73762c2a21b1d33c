// Stand-in for the steel host's database repository library: a database file.
namespace ASRepository
{
    public class DbFile
    {
        public DbFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
