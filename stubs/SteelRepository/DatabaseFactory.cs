// Stand-in for the steel host's database repository library: hands out the database provider.
namespace ASRepository
{
    public static class DatabaseFactory
    {
        public static IDatabase CreateDatabase() => new HostDatabaseProvider();
    }
}
