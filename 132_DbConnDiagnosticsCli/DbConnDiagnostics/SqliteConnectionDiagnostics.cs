/*
 * Checks a SQLite file by opening it read-only and counting the rows of sqlite_master. A missing
 * file, a failed open or an unreadable file each sets a message naming the path and returns true;
 * success returns false with the object count.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace DbConnDiagnostics
{
    /// <summary>
    /// A SQLite database file: it must exist, open, and read as a database.
    /// </summary>
    class SqliteConnectionDiagnostics : IDbConnectionDiagnostics
    {
        private readonly string dbPath;

        public SqliteConnectionDiagnostics(string dbPath)
        {
            this.dbPath = dbPath;
        }

        public string DiagnosticMessage { get; private set; }

        public bool Diagnose()
        {
            // Opening a missing file would create an empty database, so existence is checked first.
            if (!File.Exists(dbPath))
            {
                DiagnosticMessage = string.Format("The database file {0} does not exist.", dbPath);
                return true;
            }
            try
            {
                // FailIfMissing also covers a file removed after the existence check, and ReadOnly
                // keeps the diagnosis from writing to the file.
                using (SQLiteConnection conn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = dbPath, FailIfMissing = true, ReadOnly = true }.ConnectionString))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT count(*) FROM sqlite_master", conn))
                    {
                        // A file that is not a SQLite database raises an exception here or at
                        // Open, and the catch reports it.
                        long tables = Convert.ToInt64(cmd.ExecuteScalar());
                        DiagnosticMessage = string.Format("The database {0} opens and holds {1} schema objects.", dbPath, tables);
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                DiagnosticMessage = string.Format("The database {0} cannot be read: {1}", dbPath, ex.Message);
                return true;
            }
        }
    }
}
