using System;
using System.Data.Common;

namespace DbConnDiagnostics
{
    /// <summary>
    /// Picks the diagnostics for a connection string: SQL Server when it names a server, an
    /// attached file, a catalog or integrated security; SQLite when it names only a data source.
    /// </summary>
    public static class DbConnectionDiagnosticsFactory
    {
        public static IDbConnectionDiagnostics Get(string connStr)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connStr };
            foreach (string key in new[] { "server", "attachdbfilename", "initial catalog", "integrated security" })
            {
                if (builder.ContainsKey(key))
                    return new SqlServerConnectionDiagnostics(connStr, builder);
            }
            if (builder.ContainsKey("data source"))
                return new SqliteConnectionDiagnostics(builder["data source"].ToString());
            throw new NotSupportedException(string.Format("The connection string [{0}] names no database.", connStr));
        }
    }
}
