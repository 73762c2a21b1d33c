// Stand-in for the steel host's database repository library: typed repositories over the host's tables.
namespace ASRepository
{
    public static class RepositoryFactory
    {
        /// <summary>A repository of the rows of the table named after the data object type, in the given database.</summary>
        public static IRepository<T> GetRepository<T>(eDatabase database = eDatabase.kInternal) where T : class, new()
        {
            return new TableRepository<T>(database);
        }
    }
}
