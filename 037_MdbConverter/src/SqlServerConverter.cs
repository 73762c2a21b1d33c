/*
 * Writes the DataSet into a new SQL Server .mdf file through a fixed LocalDB instance, and reads
 * .mdf sources from it. The database is created and then detached at once. Later steps reattach it
 * through AttachDBFileName connections, and a final step forces single-user mode and detaches it
 * again so the file is left free. Table DDL is generated from the DataTable schema, and data is
 * bulk-copied.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Linq;

namespace MdbConverter
{
    public class SQLServerConverter : DbConverter
    {
        public static readonly string defaultSQLServer = @"(LocalDB)\AdvanceSteelMagnetic";
        static string connectionStringNoDb = @"Data Source=" + defaultSQLServer + ";Initial Catalog=master;Integrated Security=True";
        /// <summary>
        /// The format runs once, when the class is initialized: {0} becomes the server, and the
        /// doubled braces leave {0} (catalog) and {1} (file path) for a later format. Example:
        /// dataset "Parts" and path "C:\out\Parts.mdf" give
        /// AttachDBFileName=C:\out\Parts.mdf;Initial Catalog=Parts.
        /// </summary>
        static string connectionStringWithDb = string.Format(@"Data Source={0};AttachDBFileName={{1}};Initial Catalog={{0}};Integrated Security=True;", defaultSQLServer);
        string connectionString;
        public SQLServerConverter(string _dbPath, DataSet _sourceDataset) : base(_dbPath, _sourceDataset) {
            connectionString = string.Format(connectionStringWithDb, SourceDatabase.DataSetName, DatabasePath);
        }
        
        public override bool createDbFile()
        {
            return CreateDatabase(SourceDatabase.DataSetName, DatabasePath);
        }

        /// <summary>
        /// The result decides whether convertTable imports data. A failed statement is logged
        /// together with its SQL and returns false.
        /// </summary>
        public override bool createTable(DataTable table)
        {           
            string SqlStatement = GetCreateTableSql(table);
          
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();               
                SqlCommand createTableCmd = new SqlCommand(SqlStatement, conn);
                try
                {
                    createTableCmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Program.logMessage(string.Format("Exception:{0} while executing statement <{1}>", e.Message, SqlStatement));
                    return false;
                }
            }
            return true;
        }

        public override void importData(DataTable table)
        {
            // KeepIdentity writes the source values into IDENTITY columns instead of letting the
            // server generate new ones. Any exception goes up to convertTable, which logs it.
            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(connectionString, SqlBulkCopyOptions.KeepIdentity))
            {
                bulkCopy.DestinationTableName = string.Format("[{0}]", table.TableName);
                bulkCopy.WriteToServer(table);
            }
        }

        /// <summary>
        /// Works on master: it first detaches any database with the same name and then creates a
        /// new one on the given file. Names are escaped for brackets and quotes. The database is
        /// then opened by file to set compatibility level 120; a failure there is only logged.
        /// Finally it is detached again, and the result is whether the file now exists.
        /// </summary>
        private bool CreateDatabase(string dbName, string dbFileName)
        {
            try
            {
                using (var conn = new SqlConnection(connectionStringNoDb))
                {
                    conn.Open();
                    SqlCommand createDbCmd = conn.CreateCommand();
                    // Detaching first clears an earlier database of this name from the instance. A
                    // failure, for example because none exists, is swallowed inside
                    // DetachDatabase.
                    DetachDatabase(dbName);
                    createDbCmd.CommandText = string.Format("CREATE DATABASE [{0}] ON (NAME = N'{1}', FILENAME = '{2}')", dbName.Replace("]", "]]"), dbName.Replace("'", "''"), dbFileName.Replace("'", "''"));
                    createDbCmd.ExecuteNonQuery();
                }
                string changeDbLevel = string.Format("ALTER DATABASE [{0}] SET COMPATIBILITY_LEVEL = 120", dbName.Replace("]", "]]"));
                try
                {
                    using (SqlConnection connWithDb = new SqlConnection(string.Format(connectionStringWithDb, dbName, dbFileName)))
                    {
                        connWithDb.Open();
                        SqlCommand changeDbLevelCmd = connWithDb.CreateCommand();
                        changeDbLevelCmd.CommandText = changeDbLevel;
                        changeDbLevelCmd.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    Program.logMessage(string.Format("Exception:{0} while executing statement <{1}>", e.Message, changeDbLevel));
                }
                // Detaching leaves the file free. Later connections built from connectionString
                // reattach it through AttachDBFileName.
                DetachDatabase(dbName);
                if (File.Exists(dbFileName))
                    return true;
                else
                    return false;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Returns false instead of throwing, so it can be called when the database might not be
        /// attached.
        /// </summary>
        private bool DetachDatabase(string dbName)
        {
            try
            {
                using (var conn = new SqlConnection(connectionStringNoDb))
                {
                    conn.Open();
                    // Clears pooled connections to the attached database first, because
                    // sp_detach_db refuses a database that still has open connections.
                    SqlConnection.ClearPool(new SqlConnection(connectionString));
                    SqlCommand detachCmd = conn.CreateCommand();
                    detachCmd.CommandText = string.Format("EXEC dbo.sp_detach_db @dbname = N'{0}'", dbName.Replace("'", "''"));
                    detachCmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a CREATE TABLE statement, followed by one ALTER TABLE per column default.
        /// Example: a column Qty of type Int32 with default 0 in table Items gives "[Qty] int" plus
        /// "ALTER TABLE [Items] ADD CONSTRAINT [DF_Items_Qty] DEFAULT (0) FOR [Qty];". A string
        /// default 'x' is written as DEFAULT ('x'), with quotes doubled.
        /// </summary>
        public static string GetCreateTableSql(DataTable table)
        {
             StringBuilder result = new StringBuilder();
             StringBuilder indexes = new StringBuilder();
            result.AppendFormat("CREATE TABLE [{0}] (", table.TableName);

            for (int i = 0; i < table.Columns.Count; i++)
            {
                // Set for numeric types, whose default values are written without quotes.
                bool indexable = false;
                // Cleared for DateTime, so DateTime defaults never produce a default constraint.
                bool updateIndex = true;
                // per column name
                result.AppendFormat("\n\t[{0}]", table.Columns[i].ColumnName);
                // now there is per data type                
                switch (table.Columns[i].DataType.ToString().ToUpper())
                {
                    case "SYSTEM.INT16":
                        result.Append( " smallint");
                        indexable = true;
                        break;
                    case "SYSTEM.INT32":
                        result.Append(" int");
                        indexable = true;
                        break;
                    case "SYSTEM.INT64":
                        result.Append(" bigint");
                        indexable = true;
                        break;
                    case "SYSTEM.DATETIME":
                        result.Append(" datetime");
                        updateIndex = false;
                        break;
                    case "SYSTEM.STRING":
                        // A MaxLength of -1 (not set) or above 255 gives nvarchar(max). Example:
                        // 50 gives nvarchar(50) and 1000 gives nvarchar(max).
                        result.AppendFormat(" nvarchar({0})", (table.Columns[i].MaxLength == -1 || table.Columns[i].MaxLength > 255) ? "max" : table.Columns[i].MaxLength.ToString());
                        break;
                    case "SYSTEM.SINGLE":
                        result.Append(" real");
                        indexable = true;
                        break;
                    case "SYSTEM.DOUBLE":
                        result.Append(" float");
                        indexable = true;
                        break;
                    case "SYSTEM.DECIMAL":
                        result.AppendFormat(" decimal(18, 6)");
                        indexable = true;
                        break;
                    case "SYSTEM.BOOLEAN":
                        result.Append(" bit");
                        break;
                    case "SYSTEM.BYTE":
                        result.Append(" tinyint");
                        break;
                    default:
                        result.AppendFormat(" nvarchar({0})", (table.Columns[i].MaxLength == -1 || table.Columns[i].MaxLength > 255) ? "max" : table.Columns[i].MaxLength.ToString());
                        break;
                }
                // An auto-increment column gets IDENTITY with the source seed and step, and takes
                // no default constraint.
                if (table.Columns[i].AutoIncrement)
                {
                    result.AppendFormat(" IDENTITY({0},{1})", table.Columns[i].AutoIncrementSeed, table.Columns[i].AutoIncrementStep);
                }
                else if(updateIndex && table.Columns[i].DefaultValue != DBNull.Value)
                {
                    if (indexable)
                    {
                        indexes.AppendFormat("\nALTER TABLE [{0}] ADD CONSTRAINT [DF_{0}_{1}]  DEFAULT ({2}) FOR [{1}];", table.TableName, table.Columns[i].ColumnName, table.Columns[i].DefaultValue);
                    }
                    else
                    {
                        indexes.AppendFormat("\nALTER TABLE [{0}] ADD CONSTRAINT [DF_{0}_{1}]  DEFAULT ('{2}') FOR [{1}];", table.TableName, table.Columns[i].ColumnName, table.Columns[i].DefaultValue.ToString().Replace("'", "''"));
                    }
                }

                if (!table.Columns[i].AllowDBNull)
                {
                    result.Append(" NOT NULL");
                }
                if (table.Columns[i].Unique)
                {
                    result.Append(" UNIQUE");
                }
                // Every column ends with a comma. It is either followed by the primary key clause
                // or removed in the else branch below.
                result.Append(",");
            }
            // split, for readability, to append Primary key constraint at the end of the definition table
            if (table.PrimaryKey.Length > 0)
            {
                StringBuilder primaryKeyConstraint = new StringBuilder();
                primaryKeyConstraint.AppendFormat("\n\tCONSTRAINT [PK_{0}] PRIMARY KEY (", table.TableName);
                for (int i = 0; i < table.PrimaryKey.Length; i++)
                {
                    primaryKeyConstraint.AppendFormat("[{0}],", table.PrimaryKey[i].ColumnName);

                }
                // remove last ','
                primaryKeyConstraint.Remove(primaryKeyConstraint.Length - 1, 1);
                primaryKeyConstraint.Append(")");
                result.Append(primaryKeyConstraint);
            }
            else
                result.Remove(result.Length - 1, 1);
            // The default constraints come after the closing parenthesis because they refer to the
            // table that CREATE TABLE has just made.
            result.AppendFormat("\n);\n{0}", indexes.ToString());
            return result.ToString();
        }

        /// <summary>
        /// Adds foreign keys listed as 'Relations' rows in InfoTableRelations. Rows are skipped
        /// when they point to another database, lack a table or column name, or belong to a table
        /// starting with INFOMAP. Each failed constraint is logged and the rest are still tried.
        /// </summary>
        public override void addRelations()
        {
            DataTable tableRelationsTable = getRelationsTable();
            if (tableRelationsTable.Columns.Count == 0)
            {
                return;
            }
            DataRow[] relations = tableRelationsTable.Select("[TypeProperty]='Relations'");
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();
                string addConstraint = string.Empty;
                foreach (DataRow row in relations)
                {
                    if (!string.IsNullOrWhiteSpace(row["ReferToDb"] as string))
                        continue;
                    string tableName = row["TableName"] as string;
                    string referToTable = row["ReferToTable"] as string;
                    if (string.IsNullOrWhiteSpace(tableName) || string.IsNullOrWhiteSpace(row["ColumnName"] as string)
                        || string.IsNullOrWhiteSpace(referToTable) || string.IsNullOrWhiteSpace(row["ReferToBindedColumn"] as string))
                        continue;
                    // skip constraints being added to a infomap table - the relations table contains unwanted relations to infomap tables
                    if (tableName.StartsWith("INFOMAP", StringComparison.InvariantCultureIgnoreCase))
                        continue;

                    // Example: "[Profiles]" becomes "Profiles", so the name is not bracketed twice
                    // in the statement.
                    referToTable = referToTable.TrimStart(new char[] { '[' });
                    referToTable = referToTable.TrimEnd(new char[] { ']' });

                    // Example: table Parts, column ProfileId, referenced table Profiles and column
                    // Id give the constraint FK_dbo.Parts_ProfileId_dbo.Profiles_Id.
                    addConstraint = string.Format(@"ALTER TABLE [dbo].[{0}] WITH CHECK ADD CONSTRAINT[FK_dbo.{0}_{3}_dbo.{1}_{2}] FOREIGN KEY([{3}]) REFERENCES[dbo].[{1}] ([{2}])",
                        tableName,
                        referToTable,
                        row["ReferToBindedColumn"] as string,
                        row["ColumnName"] as string
                        );
                    SqlCommand addContrCmd = new SqlCommand(addConstraint, conn);
                    try
                    {
                        addContrCmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        Program.logMessage(string.Format("Exception:{0} while executing statement <{1}>", e.Message, addConstraint));
                    }
                }
            }
        }

        /// <summary>
        /// Runs as convert's last step. SINGLE_USER WITH ROLLBACK IMMEDIATE drops other
        /// connections, rolling back their work, so the detach is not blocked. Any error is
        /// rethrown and reaches the unhandled-exception handler.
        /// </summary>
        public override void detachDatabase()
        {
            try
            {
                using (var conn = new SqlConnection(connectionStringNoDb))
                {
                    conn.Open();
                    SqlCommand detachCmd = conn.CreateCommand();
                    // The database name is the dataset name, so it matches the name given in
                    // CREATE DATABASE, including any "_AS_database" suffix.
                    detachCmd.CommandText = string.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE;\nEXEC master.dbo.sp_detach_db @dbname = N'{1}'", SourceDatabase.DataSetName.Replace("]", "]]"), SourceDatabase.DataSetName.Replace("'", "''"));
                    detachCmd.ExecuteNonQuery();
                }
            }
            catch
            {
                throw;
            }
        }
    }
    /// <summary>
    /// Reads every table listed by the server for an .mdf source file, attaching the file through
    /// LocalDB. It loads the schema first and then the rows.
    /// </summary>
    class SqlServerReader : DbReaderBase
    {
        public SqlServerReader(string dbPath, bool _skipObsolete) : base(dbPath, _skipObsolete)
        {
        }

        protected override void FillDataset()
        {
            // One connection, attached to the source file, serves both the schema query and every
            // table load.
            using (SqlConnection conn = new SqlConnection(@"Server=" + SQLServerConverter.defaultSQLServer + ";Integrated Security=true;AttachDbFileName=" + dbPath)) {
                conn.Open();
                DataTable tableNames = conn.GetSchema("Tables");
                foreach (DataRow row in tableNames.Rows)
                {
                    // Column 2 of the "Tables" schema rows holds the table name.
                    string tableName = (string)(row.ItemArray[2]);
                    using (SqlDataAdapter adapter = new SqlDataAdapter(string.Format("SELECT * FROM [{0}]", tableName), conn))
                    {
                        adapter.FillSchema(ds, SchemaType.Source, tableName);
                        try
                        {
                            adapter.Fill(ds, tableName);
                        }
                        catch (ConstraintException e)
                        {
                            Program.logMessage(e.Message);
                        }
                    }
                }
            }
        }
    }
}
