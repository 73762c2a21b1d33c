// Stand-in for the steel host's database repository library: the interface of a database provider.
using System.Collections.Generic;
using System.Data.Common;

namespace ASRepository
{
    public interface IDatabase
    {
        DbConnection CreateConnection(eDatabase database);
        DbDataAdapter CreateDataAdapter(string sql, DbConnection connection);
        DbDataAdapter CreateDataAdapter();
        DbCommand CreateCommand(string sql, DbConnection connection);
        DbCommandBuilder CreateCommandBuilder(DbDataAdapter adapter);
        void CreateTable(DbConnection connection, string tableName, IEnumerable<string> columnDefinitions, List<string> keys);
        void SetConnection(eDatabase database, DbFile file);
        string GetDatabasePath(eDatabase database);
        int DetachDatabase(DbFile file, bool releaseConnections);
        string GetDatabaseFileExtension();
        string GetDatabaseLogFileExtension();
        bool CheckDbEngine(bool showMessage);
        /// <summary>1 when a connection to the database opens, 0 when it fails (error says why).</summary>
        int TestConnection(eDatabase database, ref string error);
    }
}
