// Stand-in for the steel host's database repository library: a provider of repositories that the host asks for its rows.
using System.Collections.Generic;

namespace ASRepository
{
    public interface IDatabaseContextManager
    {
        IRepositoryContext GetContext<T>(Dictionary<string, string> contextParams) where T : class;
        IRepository<T> GetRepository<T>() where T : class;
        IDatabase GetDatabase();
    }
}
