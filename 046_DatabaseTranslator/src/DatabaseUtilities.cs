/*
 * Static database helpers shared by the translator. They resolve the configured IDatabase engine
 * once, keep a cached list of table names, read tables into DataTables, run lists of SQL
 * statements and write edited rows back. translateTable is the in-memory half of a column merge:
 * it reads a table with schema and data, copies each selected language column into its paired
 * language-independent column, and makes values unique where required. It then saves only the
 * changed rows through a command builder. Each method that touches the database opens its own
 * connection, and no connection object is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DatabaseTranslator
{
    class DatabaseUtilities
    {
        /// <summary>
        /// Engine instance, created on first use by GetDatabase and reused afterwards.
        /// </summary>
        static IDatabase database = null;

        private static IDatabase GetDatabase()
        {
            if (database == null)
            {
                // The engine class is found by name from the DatabaseEngine setting, so
                // SqlServerDatabase becomes DatabaseTranslator.SqlServerDatabase, and its public
                // static Instance property supplies the object.
                Type dbType = Assembly.GetExecutingAssembly().GetType(string.Format("DatabaseTranslator.{0}", Properties.Settings.Default.DatabaseEngine));
                database = dbType.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null, null) as IDatabase;
            }

            return database;
        }

        public static bool checkConnection(string databasePath)
        {
            bool res = false;

            // A missing file yields false without trying to connect; an exception from Open is
            // logged and also yields false.
            if (File.Exists(databasePath))
            {
                using (DbConnection conn = GetDatabase().CreateConnection(databasePath))
                {
                    try
                    {
                        conn.Open();
                        res = conn.State == ConnectionState.Open;
                        res = true;
                    }
                    catch (Exception ex)
                    {
                        Program.logMessage(string.Format("Fail to open the database connection using connectionString '{0}'. Exception is '{1}'", conn.ConnectionString, ex.Message));
                    }
                }
            }

            return (res);
        }

        /// <summary>
        /// kReadSchema loads key, length and uniqueness metadata without rows, kReadData loads rows
        /// only, and kReadAll does both.
        /// </summary>
        public enum eReadOptions
        {
            kReadData = 0x0,
            kReadSchema,
            kReadAll
        }

        public static DataTable readTable(string tableName, DatabaseUtilities.eReadOptions optRead)
        {
            DataTable table = new DataTable(tableName);

            // A table absent from the cached name list yields an empty DataTable carrying just the
            // requested name.
            if (DatabaseUtilities.tableExist(tableName))
            {                
                // The connection is left closed because Fill and FillSchema open and close it
                // themselves.
                using (DbConnection connection = GetDatabase().CreateConnection(Program.DatabasePath))
                {
                    using (DbDataAdapter adapter = GetDatabase().CreateDataAdapter())
                    {
                        using (DbCommand selectCommand = GetDatabase().CreateCommand())
                        {
                            selectCommand.CommandText = string.Format(Properties.Resources.sqlSelectPattern, "*", tableName);
                            selectCommand.Connection = connection;

                            adapter.SelectCommand = selectCommand;
                            // SchemaType.Source keeps the database's own column names, keys and
                            // MaxLength, which translateTable relies on for truncation and
                            // uniqueness.
                            if ((optRead == eReadOptions.kReadAll) || (optRead == eReadOptions.kReadSchema))
                                adapter.FillSchema(table, SchemaType.Source);

                            if ((optRead == eReadOptions.kReadAll) || (optRead == eReadOptions.kReadData))
                                adapter.Fill(table);
                        }
                    }
                }
            }
            return (table);
        }

        public static void executeCommands(List<string> sqlCommands)
        {
            // All statements share one connection and one command object. A failing statement is
            // logged and the rest still run, so only failures to create or open the connection
            // reach the caller.
            using (DbConnection connection = GetDatabase().CreateConnection(Program.DatabasePath))
            {
                connection.Open();
                using (DbCommand dbCommand = GetDatabase().CreateCommand())
                {
                    dbCommand.Connection = connection;
                    foreach (string sql in sqlCommands)
                    {
                        dbCommand.CommandText = sql;
                        try
                        {
                            dbCommand.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            Program.logMessage(String.Format("Fail to execute SQL '{0}'. Exception is '{1}'", sql, ex.Message));
                        }
                    }
                }
                
            }
        }

        /// <summary>
        /// Process-wide cache of table names, refilled only when clearCache is true or the list is
        /// empty, so tables dropped or created later are not reflected by default.
        /// </summary>
        static List<string> tableNames = null;
        public static List<string> getTableNames(bool clearCache)
        {
            if (tableNames == null)
                tableNames = new List<string>();

            if (clearCache)
                tableNames.Clear();

            // An empty list means not loaded yet; a database with no qualifying tables is
            // therefore queried again on every call.
            if (tableNames.Count == 0)
            {
                // Get Table names from database and store them in cache to avoid next request
                DataTable tables = null;
                using (DbConnection connection = GetDatabase().CreateConnection(Program.DatabasePath))
                {
                    connection.Open();
                    tables = connection.GetSchema("Tables");
                }

                foreach (DataRow row in tables.Rows)
                {
                    // In the Tables schema collection the third field is the table name; names
                    // starting with MSys or INFOMAPPING are left out, so tableExist reports them
                    // as absent.
                    string tableName = (string)row.ItemArray[2];
                    if (tableName.StartsWith("MSys") || tableName.StartsWith("INFOMAPPING"))
                        continue;
                    tableNames.Add(tableName);
                }
            }

            return tableNames;
        }

        internal static bool tableExist(string tableName)
        {
            // Comparison ignores case, so INFO rows may spell table names differently from the
            // database.
            return getTableNames(false).Contains(tableName, StringComparer.OrdinalIgnoreCase);
        }

        internal static bool columnExistInTable(string tableName, string columnName)
        {
            // Only the schema is read, so no rows are loaded just to test a column name.
            DataTable table = readTable(tableName, DatabaseUtilities.eReadOptions.kReadSchema);

            return table.Columns.Contains(columnName);
        }

        /// <summary>
        /// Only group 0 and the selected language group are used, paired by position. With group 0
        /// Name,Descr and the selected group Name_fr,Descr_fr, Name_fr goes into Name and Descr_fr
        /// into Descr. An index beyond the last group leaves the table untouched.
        /// </summary>
        internal static void translateTable(TranslationInfo info, int languageIndex)
        {
            List<string> languageDependentColumns = null;
            List<string> languageIndependentColumns = null;
            if (info.getLanguageDependentInfo(languageIndex, out languageDependentColumns, out languageIndependentColumns))
            {
                // Extra names in the longer group are ignored.
                int count = Math.Min(languageDependentColumns.Count, languageIndependentColumns.Count); // should be equal count just in case 

                DataTable table = readTable(info.TableName, eReadOptions.kReadAll);

                for (int i = 0; i < count; i++)
                {
                    string sourceColName = languageDependentColumns[i];
                    string destColName = languageIndependentColumns[i];

                    // A pair is skipped, with a log entry, when either column is missing or their
                    // types differ, so one bad pair does not stop the others.
                    if (!table.Columns.Contains(sourceColName))
                    {
                        Program.logMessage(String.Format("Language column \"{0}\" does not exist in table \"{1}\"", sourceColName, info.TableName));
                        continue;
                    }
                    else if (!table.Columns.Contains(destColName))
                    {
                        Program.logMessage(String.Format("Language independent column \"{0}\" does not exist in table \"{1}\"", destColName, info.TableName));
                        continue;
                    }

                    var sourceColumn = table.Columns[sourceColName];   // language dep column
                    var destColumn = table.Columns[destColName];   // language indep column 

                    if (sourceColumn.DataType != destColumn.DataType)
                    {
                        Program.logMessage(String.Format("Error: Column {0}.{1} cannot be merged with {2} because of it's incompatible datatype {3} != {4}",
                        info.TableName, sourceColName, destColName, sourceColumn.DataType.ToString(), destColumn.DataType.ToString()));
                        continue;
                    }

                    // Values already placed in the destination column for this pair; consulted
                    // only when that column must be unique.
                    HashSet<string> hashVal = new HashSet<string>();
                    foreach (DataRow row in table.Rows)
                    {
                        // A column counts as unique if the INFO spec marks it /UNIQUE or the
                        // schema read says so.
                        bool bIsDestUnique = info.isColumnUnique(destColName) || destColumn.Unique;
                        // Empty or blank source values leave the destination as it is; for a
                        // unique destination its existing value is recorded so later copied values
                        // cannot repeat it.
                        if (row.IsNull(sourceColumn) || string.IsNullOrWhiteSpace(row[sourceColName].ToString()))
                        {
                            if (bIsDestUnique)
                            {
                                // When value is null for unique data.Assure that we have some unique value.primary key can't be null
                                hashVal.Add(row[destColName] as string);
                            }
                            continue;
                        }

                        if (sourceColumn.DataType == Type.GetType("System.String"))
                        {
                            // is it string, if yes then trim it
                            string origStr = row[sourceColName] as string;
                            string proposedVal = origStr;

                            // This is the room left in the destination column after the original
                            // text; below the length of the " n" suffix there is no space for it
                            // without cutting the text.
                            int curLen = destColumn.MaxLength - origStr.Length;
                            // Text longer than the column is cut to MaxLength before the first
                            // attempt.
                            if (proposedVal.Length > destColumn.MaxLength)
                            {
                                proposedVal = proposedVal.Substring(0, destColumn.MaxLength);
                            }
                            bool bSuccess = false;
                            int tryCount = 0;
                            // Collisions are resolved by appending " 1", " 2" and so on. With
                            // MaxLength 10, "Hello" colliding becomes "Hello 1", while
                            // "Helloworld" has no room left and becomes "Hellowor 1", cut by the
                            // suffix length.
                            do
                            {
                                try
                                {
                                    // Adding to the set doubles as the uniqueness test; the
                                    // assignment below can also throw ConstraintException when the
                                    // DataTable itself enforces a unique column.
                                    if (bIsDestUnique && !hashVal.Add(proposedVal))
                                    {
                                        // Not unique !
                                        throw new ConstraintException();
                                    }
                                    row[destColumn] = proposedVal;
                                    bSuccess = true;
                                }
                                catch (ConstraintException)
                                {
                                    // If data does not need to be unique or we are trying for too many time, just continue 
                                    if (tryCount > 9 || !bIsDestUnique)
                                    {
                                        // After ten suffixed retries, eleven attempts in all, or
                                        // on any constraint failure of a non-unique column, the
                                        // value is logged and the row keeps its previous
                                        // destination value.
                                        bSuccess = true; // stop dead loop
                                        Program.logMessage(String.Format("Error:could not update column {0}.{1} with '{2}'", destColumn.ColumnName, table.TableName,proposedVal));
                                        continue;
                                    }

                                    tryCount++;
                                    string suffix = " " + tryCount.ToString(); // add another space and after that a number
                                    // Each retry restarts from the original text, so suffixes
                                    // never pile up as in "Hello 1 2".
                                    proposedVal = origStr;
                                    if (curLen < suffix.Length)
                                        proposedVal = origStr.Substring(0, destColumn.MaxLength - suffix.Length); // leave room for the whole suffix

                                    proposedVal = proposedVal + suffix;
                                }
                            } while (!bSuccess);
                        }
                        else
                        {
                            // Non-string values are copied as they are; matching DataType was
                            // checked above.
                            row[destColumn] = row[sourceColumn];
                        }
                    }


                }

                // Create the select statement that will update records
                string sqlSelect = info.buildSelectWithoutLanguageColumns(table);

                // Only rows changed in memory are written, through a SELECT that leaves the
                // language columns out.
                saveTable(table, sqlSelect);
            }
        }

        /// <summary>
        /// Looks up a value among the in-memory rows with a DataTable filter, doubling single
        /// quotes so the value stays one literal; an invalid filter counts as not found.
        /// </summary>
        private static bool valueExistInTable(DataTable table, string langIndepColName, string strProposedVal)
        {
            bool bExist = false;
            try
            {
                bExist = (table.Select(String.Format("{0}='{1}'", langIndepColName, strProposedVal.Replace("'", "''"))).Length != 0);
            }
            catch (Exception)
            {
            }

            return bExist;
        }

        private static void saveTable(DataTable table, string sqlSelect)
        {
            // GetChanges returns null when no row was modified, in which case no connection is
            // opened.
            DataTable table2 = table.GetChanges();
            if (table2 == null || table2.Rows.Count == 0)
                return;

            using (DbConnection connection = GetDatabase().CreateConnection(Program.DatabasePath))
            {
                using (DbDataAdapter adapter = GetDatabase().CreateDataAdapter())
                {
                    using (DbCommand selectCommand = GetDatabase().CreateCommand())
                    {
                        selectCommand.Connection = connection;
                        selectCommand.CommandText = sqlSelect;

                        adapter.SelectCommand = selectCommand;
                        // build the command so update will be called
                        using (DbCommandBuilder builder = GetDatabase().CreateCommandBuilder())
                        {
                            // Attaching the builder lets the adapter derive UPDATE statements from
                            // the SELECT, which needs the primary key among the selected columns.
                            builder.DataAdapter = adapter;
                            try
                            {
                                adapter.Update(table2);
                            }
                            catch (Exception ex)
                            {
                                Program.logMessage(String.Format("Error while updating table \"{0}\".Exception is {1}", table2.TableName, ex.Message));
                                // On a failure the whole batch is sent again with
                                // ContinueUpdateOnError, so failing rows are marked with errors
                                // and skipped; rows already written had their changes accepted and
                                // are not sent twice.
                                adapter.ContinueUpdateOnError = true;
                                adapter.Update(table2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Produces a column list from the DataTable's schema. A non-null int key Id and a nullable
        /// string Name of length 50 give CREATE TABLE [T] ([Id] int NOT NULL,[Name] nvarchar(50)
        /// ,PRIMARY KEY([Id])). An unmapped column type makes GetSqlType throw.
        /// </summary>
        internal static string buildCreateTableSQL(string tableName, DataTable sourceTable)
        {
            string sql = "";
            for (int i = 0; i < sourceTable.Columns.Count; i++)
            {
                DataColumn column = sourceTable.Columns[i];

                sql += "[" + column.ColumnName + "] ";
                sql += GetDatabase().GetSqlType(column.DataType.ToString(), column.MaxLength) + " ";
                if (!column.AllowDBNull)
                    sql += "NOT NULL";
                sql += ",";
            }

            sql = sql.TrimEnd(',');
            // build primary key
            if (sourceTable.PrimaryKey.Length != 0)
            {
                sql += ",PRIMARY KEY(";
                foreach (DataColumn column in sourceTable.PrimaryKey)
                    sql += ("[" + column.ColumnName + ("]" + ","));

                sql = sql.TrimEnd(',');
                sql += ")";
            }

            return string.Format("CREATE TABLE [{0}] ({1})", tableName, sql);
        }

        /// <summary>
        /// Reads the key from the source table and applies it to the target, so keys Id and Lang
        /// give ALTER TABLE [T] ADD PRIMARY KEY([Id],[Lang]). An empty string means the source has
        /// no key, and callers test its length.
        /// </summary>
        internal static string buildAddPKSQL(string tagetTable, string sourceTable)
        {
            DataTable table = DatabaseUtilities.readTable(sourceTable, DatabaseUtilities.eReadOptions.kReadSchema);
            string parmStr = string.Empty;
            if (table.PrimaryKey.Length == 0)
                return parmStr; // no need to add primary key if there was noen in the table

            for (int i = 0; i < table.PrimaryKey.Length; i++)
            {
                parmStr += "[" + table.PrimaryKey[i].ColumnName + "]";
                if (i != (table.PrimaryKey.Length - 1))
                    parmStr += ",";
            }

            return string.Format("ALTER TABLE [{0}] ADD PRIMARY KEY({1})", tagetTable, parmStr);
        }

        /// <summary>
        /// Called at the end of TranslateAll and from the unhandled-exception handler.
        /// </summary>
        internal static void detachDatabase()
        {
            GetDatabase().DetachDatabase(Program.DatabasePath);
        }
    }
}
