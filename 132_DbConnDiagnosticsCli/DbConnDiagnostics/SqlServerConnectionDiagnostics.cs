/*
 * Diagnose stops at the first problem it finds. A missing attached file returns true without any
 * connection attempt; otherwise any exception from opening becomes the message and returns true.
 * Every path sets DiagnosticMessage, so after each call it holds that call's result.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;

namespace DbConnDiagnostics
{
    /// <summary>
    /// A SQL Server connection: the attached file, when one is named, must exist, and the
    /// connection must open.
    /// </summary>
    class SqlServerConnectionDiagnostics : IDbConnectionDiagnostics
    {
        private readonly string connStr;
        /// <summary>
        /// The factory's already-parsed form of connStr, so the attached file name is read without
        /// parsing again.
        /// </summary>
        private readonly DbConnectionStringBuilder builder;

        public SqlServerConnectionDiagnostics(string connStr, DbConnectionStringBuilder builder)
        {
            this.connStr = connStr;
            this.builder = builder;
        }

        public string DiagnosticMessage { get; private set; }

        public bool Diagnose()
        {
            object attached;
            // File.Exists checks the local file system, and a relative name resolves against the
            // current directory.
            if (builder.TryGetValue("attachdbfilename", out attached) && !File.Exists(attached.ToString()))
            {
                DiagnosticMessage = string.Format("The database file {0} does not exist.", attached);
                return true;
            }
            try
            {
                using (SqlConnection conn = new SqlConnection(connStr))
                {
                    conn.Open();
                    // The server version is read while the connection is still open, before the
                    // using block disposes it.
                    DiagnosticMessage = string.Format("The connection opens on server version {0}.", conn.ServerVersion);
                }
                return false;
            }
            catch (Exception ex)
            {
                DiagnosticMessage = string.Format("The connection cannot be opened: {0}", ex.Message);
                return true;
            }
        }
    }
}
