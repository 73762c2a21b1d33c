/*
 * SQL Server LocalDB implementation of IDatabase, exposed as one shared instance that
 * DatabaseUtilities finds through its static Instance property. Connections attach the database
 * file by appending its path to the configured connection string, and DetachDatabase releases it
 * at the end of a run.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;

namespace DatabaseTranslator
{
    public class SqlServerDatabase : IDatabase
    {
        private static readonly SqlServerDatabase _Instance = new SqlServerDatabase();
        private SqlServerDatabase() { }

        public static SqlServerDatabase Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Switches to master before calling sp_detach_db, since a database cannot be detached by a
        /// session that is using it. The name comes from the attached connection and is passed as a
        /// parameter; failures are only logged.
        /// </summary>
        public void DetachDatabase(string dbPath)
        {
            try
            {
                using (DbConnection connection = this.CreateConnection(dbPath))
                {
                    connection.Open();
                    string currentDbName = connection.Database;
                    connection.ChangeDatabase("master");
                    DbCommand cmdInternal = connection.CreateCommand();
                    cmdInternal.CommandText = "exec sp_detach_db @dbname";
                    DbParameter dbNameParameter = cmdInternal.CreateParameter();
                    dbNameParameter.ParameterName = "@dbname";
                    dbNameParameter.Value = currentDbName;
                    cmdInternal.Parameters.Add(dbNameParameter);
                    cmdInternal.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Program.logMessage(e.Message);
            }
        }

        public DbCommand CreateCommand()
        {
            return new SqlCommand();
        }

        public DbCommandBuilder CreateCommandBuilder()
        {
            return new SqlCommandBuilder();
        }

        public DbConnection CreateConnection(string dbPath)
        {
            // The template ends with AttachDbFileName=, so the database path completes that key.
            return new SqlConnection(Properties.Settings.Default.SqlServerConnectionStringTemplate + dbPath);
        }

        public DbDataAdapter CreateDataAdapter()
        {
            return new SqlDataAdapter();
        }

        /// <summary>
        /// Maps a .NET type name to a SQL Server column type for CREATE TABLE.
        /// </summary>
        public string GetSqlType(string dataType, int maxLen = 0)
        {
            string type = "";
            switch (dataType)
            {
                case "System.String":
                    {
                        // Strings of 1 to 255 characters keep their length, so 50 gives
                        // nvarchar(50); 0, negative or longer lengths such as 300 give
                        // nvarchar(max).
                        string size = (maxLen > 0 && maxLen <= 255) ? maxLen.ToString() : "max";
                        type = "nvarchar(" + size + ")";
                    }
                    break;
                case "System.Int16":
                    type = "smallint";
                    break;
                case "System.Int32":
                    type = "int";
                    break;
                case "System.Decimal":
                    type = "numeric(18, 6)";
                    break;
                case "System.Double":
                    type = "float";
                    break;
                case "System.Single":
                    type = "real";
                    break;
                case "System.Int64":
                    type = "bigint";
                    break;
                case "System.DateTime":
                    type = "datetime";
                    break;
                case "System.Boolean":
                    type = "bit";
                    break;
                case "System.Byte":
                    type = "tinyint";
                    break;
                default:
                    // Types without a mapping stop table creation with an exception.
                    throw new Exception(dataType + " not implemented !");
            }

            return type;
        }
    }
}
