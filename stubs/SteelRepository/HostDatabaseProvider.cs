// Stand-in for the steel host's database repository library: the provider over the host's (in-memory SQLite) databases.
using System.Data.Common;

namespace ASRepository
{
    public class HostDatabaseProvider : IDatabase
    {
        /// <summary>Every database is the one shared host database; the connection comes back closed.</summary>
        public DbConnection CreateConnection(eDatabase database)
        {
            var c = DSCODBCCOMLib.HostDatabase.Open();
            c.Close();
            return c;
        }

        public DbDataAdapter CreateDataAdapter(string sql, DbConnection connection)
        {
            var cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            return new CommandDataAdapter { SelectCommand = cmd };
        }
    }
}
