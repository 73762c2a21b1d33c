/*
 * Hands out one open ODBC connection per database path through a lazily created singleton, and
 * keeps each connection open until closeConnection is called for the same path. The driver is
 * chosen from the file extension: Access for .mdb and the SQLite3 ODBC driver for .sqlite,
 * compared case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;

namespace MdbConverter
{
    class ConnectionManager
    {
        /// <summary>
        /// Keyed by the exact path string, so two spellings of the same file get two separate
        /// connections.
        /// </summary>
        private static Dictionary<String, OdbcConnection> connectionPool;
        private static ConnectionManager instance = null;
        private ConnectionManager()
        {
            connectionPool = new Dictionary<String, OdbcConnection>();

        }

        public static ConnectionManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnectionManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns the pooled connection if there is one. Otherwise it creates, opens and stores a
        /// new one, so the caller must not close or dispose it.
        /// </summary>
        public OdbcConnection getOpenConnection(string dbPath)
        {
            if (connectionPool.ContainsKey(dbPath))
            {
                return connectionPool[dbPath];
            }
            OdbcConnection newConnection = createConnection(dbPath);
            newConnection.Open();
            connectionPool.Add(dbPath, newConnection);
            return newConnection;
        }
        private OdbcConnection createConnection(string dbPath)
        {
            OdbcConnection conn = null;
            // Example: "C:\Data\Parts.MDB" has the extension ".MDB", which matches ".mdb" because
            // the third argument makes the comparison ignore case.
            if (String.Compare(System.IO.Path.GetExtension(dbPath), ".mdb", true) == 0)
                conn = new OdbcConnection(@"Driver={Microsoft Access Driver (*.mdb)};DBQ=" + dbPath);
            else if (String.Compare(System.IO.Path.GetExtension(dbPath), ".sqlite", true) == 0)
                conn = new OdbcConnection(@"Driver={SQLite3 ODBC Driver};Database=" + dbPath);
            return conn;
        }
        /// <summary>
        /// Returns false when the path was never pooled. Otherwise it closes the connection and
        /// removes it, so the next getOpenConnection opens a fresh one.
        /// </summary>
        public bool closeConnection(string dbPath)
        {
            bool ret = false;
            if (connectionPool.ContainsKey(dbPath))
            {
                connectionPool[dbPath].Close();
                connectionPool.Remove(dbPath);
                ret = true;
            }
            return ret;
        }
    }
}
