// Stand-in for the steel host's databases: one shared in-memory SQLite database filled from the SQL scripts of a data folder.
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;

namespace DSCODBCCOMLib
{
    public static class HostDatabase
    {
        private const string ConnectionString = "Data Source=SteelHostDatabase;Mode=Memory;Cache=Shared";
        private static SqliteConnection s_Keeper;

        /// <summary>The data folder: the STEEL_HOST_DATA setting, else SteelHostData beside the program.</summary>
        public static string DataFolder =>
            Environment.GetEnvironmentVariable("STEEL_HOST_DATA") ?? Path.Combine(AppContext.BaseDirectory, "SteelHostData");

        /// <summary>Opens a new connection to the shared database, loading the scripts on first use.</summary>
        public static SqliteConnection Open()
        {
            lock (typeof(HostDatabase))
            {
                if (s_Keeper == null)
                {
                    s_Keeper = new SqliteConnection(ConnectionString);
                    s_Keeper.Open();
                    if (Directory.Exists(DataFolder))
                        foreach (var file in System.Linq.Enumerable.OrderBy(Directory.GetFiles(DataFolder, "*.sql"), f => f, StringComparer.Ordinal))
                            using (var cmd = s_Keeper.CreateCommand())
                            {
                                cmd.CommandText = File.ReadAllText(file);
                                cmd.ExecuteNonQuery();
                            }
                }
            }
            var c = new SqliteConnection(ConnectionString);
            c.Open();
            return c;
        }

        /// <summary>Strips the data-source prefix ("AstorRules.X" is table X).</summary>
        public static string TableOf(string qualifiedName) =>
            qualifiedName.Contains('.') ? qualifiedName.Substring(qualifiedName.LastIndexOf('.') + 1) : qualifiedName;

        public static DataTable Query(string sql, params (string, object)[] args)
        {
            using var c = Open();
            using var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            foreach (var (name, value) in args) cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
            var t = new DataTable();
            using (var r = cmd.ExecuteReader()) t.Load(r);
            return t;
        }

        public static object Scalar(string sql, params (string, object)[] args)
        {
            var t = Query(sql, args);
            return t.Rows.Count == 0 || t.Rows[0][0] is DBNull ? null : t.Rows[0][0];
        }
    }
}
