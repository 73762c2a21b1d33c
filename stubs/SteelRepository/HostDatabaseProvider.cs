// Stand-in for the steel host's database repository library: the provider over the host's (in-memory SQLite) databases and the database files it is pointed at.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace ASRepository
{
    public class HostDatabaseProvider : IDatabase
    {
        private static readonly Dictionary<eDatabase, DbFile> s_Files = new Dictionary<eDatabase, DbFile>();

        /// <summary>A database set to a file connects to that file; every other one is the one shared host database. The connection comes back closed.</summary>
        public DbConnection CreateConnection(eDatabase database)
        {
            lock (s_Files)
                if (s_Files.TryGetValue(database, out var file))
                    return new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file.Path, Mode = SqliteOpenMode.ReadWrite, Pooling = false }.ToString());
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

        public DbDataAdapter CreateDataAdapter() => new CommandDataAdapter();

        public DbCommand CreateCommand(string sql, DbConnection connection)
        {
            var cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            return cmd;
        }

        public DbCommandBuilder CreateCommandBuilder(DbDataAdapter adapter) => new SqliteCommandBuilder { DataAdapter = adapter };

        /// <summary>Creates the table on the open connection from its column definitions and key columns.</summary>
        public void CreateTable(DbConnection connection, string tableName, IEnumerable<string> columnDefinitions, List<string> keys)
        {
            var parts = columnDefinitions.ToList();
            if (keys.Count > 0)
                parts.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(k => "[" + k + "]")) + ")");
            using (var cmd = CreateCommand("CREATE TABLE [" + tableName + "] (" + string.Join(", ", parts) + ")", connection))
                cmd.ExecuteNonQuery();
        }

        public void SetConnection(eDatabase database, DbFile file)
        {
            lock (s_Files)
                s_Files[database] = file;
        }

        public string GetDatabasePath(eDatabase database)
        {
            lock (s_Files)
                return s_Files.TryGetValue(database, out var file) ? file.Path : throw new InvalidOperationException(database + " is the host's in-memory database, not a file.");
        }

        /// <summary>Releases a database file: the databases set to it go back to the host database. 0 when it was released, 1 when nothing used it.</summary>
        public int DetachDatabase(DbFile file, bool releaseConnections)
        {
            int released;
            lock (s_Files)
            {
                var names = s_Files.Where(f => string.Equals(f.Value.Path, file.Path, StringComparison.OrdinalIgnoreCase)).Select(f => f.Key).ToList();
                names.ForEach(n => s_Files.Remove(n));
                released = names.Count;
            }
            if (releaseConnections)
                SqliteConnection.ClearAllPools();
            return released > 0 || System.IO.File.Exists(file.Path) ? 0 : 1;
        }

        public string GetDatabaseFileExtension() => "sqlite";

        public string GetDatabaseLogFileExtension() => "sqlite-journal";

        /// <summary>True when the SQLite engine opens a database.</summary>
        public bool CheckDbEngine(bool showMessage)
        {
            try
            {
                using (var c = new SqliteConnection("Data Source=:memory:"))
                    c.Open();
                return true;
            }
            catch (Exception e)
            {
                if (showMessage)
                    Console.Error.WriteLine("The database engine does not start: " + e.Message);
                return false;
            }
        }

        public int TestConnection(eDatabase database, ref string error)
        {
            try
            {
                using (DbConnection c = CreateConnection(database))
                    c.Open();
                return 1;
            }
            catch (System.Exception e)
            {
                error = e.Message;
                return 0;
            }
        }
    }
}
