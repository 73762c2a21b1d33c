// Stand-in for the steel host's database repository library: the interface of a database provider.
using System.Data.Common;

namespace ASRepository
{
    public interface IDatabase
    {
        DbConnection CreateConnection(eDatabase database);
        DbDataAdapter CreateDataAdapter(string sql, DbConnection connection);
    }
}
