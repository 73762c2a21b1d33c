/*
 * Moves table data from source databases into a destination database through ADO.NET adapters
 * built by the IDatabase from DatabaseFactory. Each public merge method opens the destination
 * connection and loads the table's schema and rows. A private helper then changes the rows in
 * memory, and the adapter writes them back only when the helper reports a change; the outcome is
 * returned as a LogItem. Methods that take a connection dispose it, so each call needs its own.
 * GetConnection and the source-connection helpers register databases with DBCleaner for a later
 * detach or delete.
 */
using System;
using System.Data;
using ASRepository;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;

namespace MigrationCore
{
    public class DatabaseHandler
    {
        public static void CreateTable(DataTable sourceTable, DbConnection destinationConnection, eDatabase dbtype)
        {
            CreateTable(sourceTable, destinationConnection, dbtype, sourceTable.TableName);
        }        

        /// <summary>
        /// Builds one ColumnInfo per source column and passes their formatted strings, together
        /// with the key names, to IDatabase.CreateTable. Key columns become non-null and unique and
        /// every other column nullable, so only the primary key carries constraints.
        /// </summary>
        public static void CreateTable(DataTable sourceTable, DbConnection destinationConnection, eDatabase dbtype, string tableName)
        {            
            IDatabase db = DatabaseFactory.CreateDatabase();           
            using (DbConnection dbConn = destinationConnection)
            {
                destinationConnection.Open();
                List<ColumnInfo> columns = new List<ColumnInfo>();
                // The source's primary key decides which columns become keys; a source table
                // without a key yields none.
                List<string> primaryKeys = sourceTable.PrimaryKey.Select(x => x.ColumnName).ToList();
                foreach (DataColumn column in sourceTable.Columns)
                {
                    ColumnInfo ci = new ColumnInfo();
                    ci.Name = column.ColumnName;
                    // The type is the CLR full name such as System.Int32, and MaxLength is -1 for
                    // a DataColumn with no length limit.
                    ci.DataType = column.DataType.ToString();
                    ci.MaxLength = column.MaxLength;
                    if (primaryKeys.Contains(column.ColumnName))
                    {
                        ci.IsKey = true;
                        ci.Unique = true;
                        ci.AllowNull = false;
                    }
                    else
                    {
                        ci.IsKey = false;
                        ci.Unique = false;
                        ci.AllowNull = true;
                    }
                    columns.Add(ci);
                }
                IEnumerable<string> columnDefinitions = columns.Select(c=>c.GetFormatedString(db));
                IEnumerable<string> keys = new List<string>();
                keys = columns.Where(c => c.IsKey == true).Select(c => c.Name);
                db.CreateTable(destinationConnection, tableName, columnDefinitions, keys.ToList());
            }
        }        

        public static bool DoesTableExist(eDatabase dbtype, string tableName)
        {
            return DatabaseAccess.DoesTableExists(dbtype, tableName);
        }       

        /// <summary>
        /// Matches rows by primary key. Source rows missing from the destination are appended, and
        /// when shouldUpdate is true, differing values in matching rows are overwritten. The log
        /// starts with the success message. A key mismatch from ComparePrimaryKeys, or any
        /// exception, replaces it with an error message and sets Success to false. ShouldLog is
        /// true after a write or an exception, and false when nothing changed.
        /// </summary>
        public static LogItem MergeTable(DbConnection destinationConnection, string tableName, DataTable sourceTable, bool shouldUpdate)
        {
            LogItem log = new LogItem();
            log.Message = string.Format(Properties.Resource.DBCoreSuccess1, tableName);
            IDatabase db = DatabaseFactory.CreateDatabase();
            // The table name is put in square brackets, the same quotes set on the command builder
            // below.
            string query = string.Format("SELECT * FROM [{0}]", tableName);
            using (DbConnection dbConn = destinationConnection)
            {
                DataTable destinationTable = new DataTable(tableName);
                try
                {
                    DbDataAdapter destinationAdapter;                    
                    
                    destinationAdapter = db.CreateDataAdapter();
                    destinationAdapter.SelectCommand = db.CreateCommand(query, destinationConnection);
                    // The command builder derives the insert, update and delete commands that
                    // Update uses from the select command, wrapping generated names in the bracket
                    // quotes.
                    DbCommandBuilder destinationBuilder = db.CreateCommandBuilder(destinationAdapter);
                    destinationBuilder.QuotePrefix = "[";
                    destinationBuilder.QuoteSuffix = "]";
                    destinationConnection.Open();
                    // FillSchema brings in the destination's primary key, which Rows.Find in the
                    // merge helpers needs; Fill alone would leave the key unset.
                    destinationAdapter.FillSchema(destinationTable, SchemaType.Source);                    
                    destinationAdapter.Fill(destinationTable);
                    // Both tables must end up with matching key columns, because MergeDataTables
                    // looks up destination rows with source key values; this call may change
                    // either table's PrimaryKey.
                    if (!ComparePrimaryKeys(ref sourceTable, ref destinationTable))
                    {
                        log.Success = false;
                        log.Message = string.Format(Properties.Resource.DBCoreError1, tableName);
                        return log;
                    }
                    log.ShouldLog = MergeDataTables(sourceTable, ref destinationTable, shouldUpdate);
                    if (log.ShouldLog)
                    {
                        // Update writes only rows marked as added or modified.
                        destinationAdapter.Update(destinationTable);
                    }
                    destinationAdapter.Dispose();
                }
                catch (Exception e)
                {
                    log.Success = false;
                    log.ShouldLog = true;
                    log.Message = string.Format(Properties.Resource.DBCoreError2, tableName, e.Message);
                    return log;
                }
            }
            return log;
        }

        /// <summary>
        /// Returns the whole table with its schema and key, or null on any failure, such as a
        /// missing table. The connection is disposed before returning either way.
        /// </summary>
        public static DataTable LoadTable(DbConnection destinationConnection, string tableName)
        {
            try
            {
                IDatabase db = DatabaseFactory.CreateDatabase();
                string query = string.Format("SELECT * FROM [{0}]", tableName);
                using (DbConnection dbConn = destinationConnection)
                {
                    DataTable destinationTable = new DataTable(tableName);
                    try
                    {
                        DbDataAdapter destinationAdapter;

                        destinationAdapter = db.CreateDataAdapter();                        
                        destinationAdapter.SelectCommand = db.CreateCommand(query, destinationConnection);
                        DbCommandBuilder destinationBuilder = db.CreateCommandBuilder(destinationAdapter);
                        destinationBuilder.QuotePrefix = "[";
                        destinationBuilder.QuoteSuffix = "]";
                        destinationConnection.Open();
                        destinationAdapter.FillSchema(destinationTable, SchemaType.Source);
                        destinationAdapter.Fill(destinationTable);
                        destinationAdapter.Dispose();
                        return destinationTable;
                    }
                    catch (Exception ex)
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        
        /// <summary>
        /// Looks up each source row in the destination by key. A missing row is appended; a found
        /// row has differing values copied only when shouldUpdate is set. Returns true when the
        /// destination gained or changed a row. Only columns present in both tables are copied, so
        /// extra destination columns keep their defaults on new rows. Example: a source row with
        /// key 5 absent from the destination adds a row; key 3 present with Name "A" against "B"
        /// changes Name only when shouldUpdate is true.
        /// </summary>
        private static bool MergeDataTables(DataTable sourceTable, ref DataTable destinationTable, bool shouldUpdate)
        {
            bool shouldChange = false;
            int keysLength = sourceTable.PrimaryKey.Length;            
            foreach (DataRow sr in sourceTable.Rows)
            {
                // The array is sized by the source key length but filled in destination key order
                // by column name. ComparePrimaryKeys leaves both keys with the same column count
                // and names, so the key columns may be ordered differently in each table without
                // breaking the lookup.
                object[] keys = new object[keysLength];                
                for (int i = 0; i < destinationTable.PrimaryKey.Length; i++)
                {
                    keys[i] = sr[destinationTable.PrimaryKey[i].ColumnName];                    
                }
                DataRow destinationRow = destinationTable.Rows.Find(keys);
                if (destinationRow == null)
                {                    
                    destinationRow = destinationTable.NewRow();                    
                    foreach (DataColumn dColumn in destinationTable.Columns)
                    {
                        if (sourceTable.Columns.Contains(dColumn.ColumnName))
                        {
                            destinationRow[dColumn.ColumnName] = sr[dColumn.ColumnName];                            
                        }
                    }
                    destinationTable.Rows.Add(destinationRow);
                    shouldChange = true;
                }
                else if (shouldUpdate)
                {
                    foreach (DataColumn dColumn in destinationTable.Columns)
                    {
                        if (sourceTable.Columns.Contains(dColumn.ColumnName))
                        {
                            // Equals compares the boxed values, so DBNull on both sides counts as
                            // equal and the row stays unmodified for Update.
                            if (!destinationRow[dColumn.ColumnName].Equals(sr[dColumn.ColumnName]))
                            {
                                destinationRow[dColumn.ColumnName] = sr[dColumn.ColumnName];
                                shouldChange = true;
                            }
                        }
                    }
                }
            }
            return shouldChange;
        }

        /// <summary>
        /// Matches rows by the value of checkColumnName instead of by primary key. Source rows
        /// whose value is absent from the destination are appended; existing rows are never
        /// updated. Primary keys are not aligned here; destination key values for new rows come
        /// from MergeDataTablesUsingDiffColumnAsPK. Log handling follows the other MergeTable.
        /// </summary>
        public static LogItem MergeTable(DbConnection destinationConnection, string tableName, DataTable sourceTable,
            string checkColumnName, bool shouldCopyKey = false)
        {
            LogItem log = new LogItem();
            log.Message = string.Format(Properties.Resource.DBCoreSuccess1, tableName);
            IDatabase db = DatabaseFactory.CreateDatabase();
            string query = string.Format("SELECT * FROM [{0}]", tableName);
            using (DbConnection dbConn = destinationConnection)
            {
                DataTable destinationTable = new DataTable(tableName);
                try
                {
                    DbDataAdapter destinationAdapter;

                    destinationAdapter = db.CreateDataAdapter();
                    destinationAdapter.SelectCommand = db.CreateCommand(query, destinationConnection);
                    DbCommandBuilder destinationBuilder = db.CreateCommandBuilder(destinationAdapter);
                    destinationBuilder.QuotePrefix = "[";
                    destinationBuilder.QuoteSuffix = "]";
                    destinationConnection.Open();
                    destinationAdapter.FillSchema(destinationTable, SchemaType.Source);
                    destinationAdapter.Fill(destinationTable);
                    log.ShouldLog = MergeDataTablesUsingDiffColumnAsPK(sourceTable, ref destinationTable, checkColumnName, shouldCopyKey);
                    if (log.ShouldLog)
                    {
                        destinationAdapter.Update(destinationTable);
                    }
                    destinationAdapter.Dispose();
                }
                catch (Exception e)
                {
                    log.Success = false;
                    log.ShouldLog = true;
                    log.Message = string.Format(Properties.Resource.DBCoreError2, tableName, e.Message);
                    return log;
                }
            }
            return log;
        }

        /// <summary>
        /// Returns true when at least one row was appended. For each new row, destination key
        /// columns are handled first. Auto-increment keys are skipped and int keys get a computed
        /// number. Other key types fall through to a plain copy from the source, like every non-key
        /// column both tables share.
        /// </summary>
        private static bool MergeDataTablesUsingDiffColumnAsPK(DataTable sourceTable, ref DataTable destinationTable, 
            string column, bool copyPrevKey = false)
        {
            bool shouldChange = false;

            foreach (DataRow sourceRow in sourceTable.Rows)
            {
                string columnValue = sourceRow[column].ToString();

                // The value is compared as text in a filter expression with single quotes doubled,
                // e.g. O'Brien gives the filter Name= 'O''Brien'. No matching row means the source
                // row is new.
                if (destinationTable.Select(column + "= '" + columnValue.Replace("'", "''") + "'").Length == 0) 
                { 
                    DataRow destinationRow = destinationTable.NewRow();
                    foreach (DataColumn dColumn in destinationTable.Columns)
                    {
                        if (destinationTable.PrimaryKey.Contains(dColumn))
                        {
                            try
                            {
                                var destinationPK =
                                    destinationTable.PrimaryKey.Where(x => x.ColumnName == dColumn.ColumnName)
                                        .First();

                                // An auto-increment key keeps whatever value NewRow already put
                                // there.
                                if (destinationPK.AutoIncrement)
                                    continue;

                                if (destinationPK.DataType == typeof(int))
                                {
                                    if (copyPrevKey)
                                    {
                                        // With copyPrevKey the source key is kept when the
                                        // destination does not use it yet. Find with a single
                                        // value works only for a one-column key. A composite key
                                        // makes Find throw, and the empty catch then lets the
                                        // value be copied from the source below.
                                        if (destinationTable.Rows.Find(sourceRow[dColumn.ColumnName]) == null)
                                        {
                                            destinationRow[dColumn.ColumnName] = sourceRow[dColumn.ColumnName];
                                            continue;
                                        }

                                        // On a collision the key goes past the largest key in both
                                        // tables. Example: destination keys 1, 2, 7 and source
                                        // keys 2, 9; the source row with key 2 collides and gets
                                        // max(8, 10) = 10. Rows appended earlier in this loop
                                        // count, since they are already in destinationTable.
                                        int maxKeyNum = Math.Max(GetNextKey(destinationTable, dColumn.ColumnName),
                                            GetNextKey(sourceTable, dColumn.ColumnName));
                                        destinationRow[dColumn.ColumnName] = maxKeyNum;
                                        continue;
                                    }
                                    else
                                    {
                                        // Without copyPrevKey the key is one past the
                                        // destination's current largest. Keys 1, 2, 7 give 8, then
                                        // 9 for the next appended row.
                                        destinationRow[dColumn.ColumnName] =
                                            GetNextKey(destinationTable, dColumn.ColumnName);
                                        continue;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        // Non-key columns, and key columns no branch above assigned, are copied
                        // only when the source has a column of the same name.
                        if (sourceTable.Columns.Contains(dColumn.ColumnName))
                        {   
                            destinationRow[dColumn.ColumnName] = sourceRow[dColumn.ColumnName];
                        }
                    }
                                        
                    destinationTable.Rows.Add(destinationRow);
                    shouldChange = true;
                }
            }
            return shouldChange;
        }

        /// <summary>
        /// Returns one more than the largest int in the column, counting from 1, so an empty table,
        /// or one whose keys are all 1 or less, gives 2. Values that are not a boxed int, including
        /// DBNull, count as 0. Example: keys 3 and 5 give 6.
        /// </summary>
        private static int GetNextKey(DataTable table, string column)
        {
            int maxKeyNum = 1;
            foreach(DataRow r in table.Rows)
            {
                int locKeyNum = 0;
                try
                {
                    locKeyNum = (int)r[column];
                }
                catch
                {
                }
                if (locKeyNum > maxKeyNum)
                {
                    maxKeyNum = locKeyNum;
                }
            }
            return maxKeyNum + 1;
        }

        /// <summary>
        /// Asks the IDatabase from DatabaseFactory for its data file extension; GetLogExtension
        /// does the same for the log file.
        /// </summary>
        public static string GetDBExtension()
        {
            IDatabase db = DatabaseFactory.CreateDatabase();
            return db.GetDatabaseFileExtension();
        }

        public static string GetLogExtension()
        {
            IDatabase db = DatabaseFactory.CreateDatabase();
            return db.GetDatabaseLogFileExtension();
        }        

        /// <summary>
        /// Returned without a leading dot.
        /// </summary>
        public static string GetExtensionEarlierVersions()
        {
            return "mdb";
        }                

        /// <summary>
        /// Makes both tables carry matching primary keys and returns false when they cannot be
        /// matched; it may change either table's PrimaryKey. The checks run in order. First, two
        /// unkeyed tables with equal first columns are keyed on that column. Next, an unkeyed
        /// source copies the destination's key. Then a two-way pass adds missing key columns to
        /// each side, and a final length check confirms the result.
        /// </summary>
        private static bool ComparePrimaryKeys(ref DataTable sourceTable, ref DataTable destinationTable)
        {
            //if firstColumn is PK in both tables, set it as PrimayKey in both
            if (sourceTable.PrimaryKey.Length == 0 && destinationTable.PrimaryKey.Length == 0 && sourceTable.Columns[0].ColumnName == destinationTable.Columns[0].ColumnName
                && sourceTable.Columns[0].DataType == destinationTable.Columns[0].DataType)
            {
                // Example: both tables unkeyed and both starting with an int column Id, so Id
                // becomes the key on both sides.
                sourceTable.PrimaryKey = new DataColumn[] { sourceTable.Columns[0] };
                destinationTable.PrimaryKey = new DataColumn[] { destinationTable.Columns[0] };
                return true;
            }
             
            bool shouldMerge = true;
            //if destination table has Key add source pk as key
            if (sourceTable.PrimaryKey.Length == 0)
            {
                // The source takes the destination's key columns by name; if any is missing from
                // the source, the merge is refused.
                DataColumn[]  keyColumns = new DataColumn[destinationTable.PrimaryKey.Length];
                int i = 0;
                foreach (DataColumn dColumn in destinationTable.PrimaryKey)
                {
                    if (!sourceTable.Columns.Contains(dColumn.ColumnName))
                    {
                        shouldMerge = false;
                        break;
                    }
                    keyColumns[i] = sourceTable.Columns[dColumn.ColumnName];
                    i++;
                }
                if (shouldMerge)
                {
                    sourceTable.PrimaryKey = keyColumns;
                    return true;
                }
                return false;
            }

            // Each source key column must be in the destination key with the same name and type.
            // Otherwise the destination column of that name is added to the destination key, or
            // false is returned when the destination lacks it. Example: source key {Id, Lang} and
            // destination key {Id} with a Lang column give destination key {Id, Lang}.
            foreach (DataColumn sColumn in sourceTable.PrimaryKey)
            {
                bool isOk = false; 
                foreach (DataColumn dColumn in destinationTable.PrimaryKey)
                {
                    if (sColumn.ColumnName == dColumn.ColumnName && sColumn.DataType == dColumn.DataType)
                    {
                        isOk = true;
                        break;
                    }
                }
                if (!isOk) 
                {
                    if (!destinationTable.Columns.Contains(sColumn.ColumnName))
                    {
                        return false;
                    }
                    DataColumn column = destinationTable.Columns[sColumn.ColumnName];
                    List<DataColumn> keys = destinationTable.PrimaryKey.ToList();
                    keys.Add(column);
                    destinationTable.PrimaryKey = keys.ToArray();
                }
            }

            // The same pass in the other direction, extending the source key with destination key
            // columns it lacks.
            foreach (DataColumn dColumn in destinationTable.PrimaryKey)
            {
                bool isOk = false;
                foreach (DataColumn sColumn in sourceTable.PrimaryKey)
                {
                    if (dColumn.ColumnName == sColumn.ColumnName && dColumn.DataType == sColumn.DataType)
                    {
                        isOk = true;
                        break;
                    }
                }
                if (!isOk)
                {
                    if (!sourceTable.Columns.Contains(dColumn.ColumnName))
                    {
                        return false;
                    }
                    DataColumn column = sourceTable.Columns[dColumn.ColumnName];
                    List<DataColumn> keys = sourceTable.PrimaryKey.ToList();
                    keys.Add(column);
                    sourceTable.PrimaryKey = keys.ToArray();
                }
            }

            // Differing lengths after both passes mean the keys still do not line up, so the merge
            // is refused.
            if (sourceTable.PrimaryKey.Length != destinationTable.PrimaryKey.Length)
            {                
                return false;
            }            
            return true;
        }        

        /// <summary>
        /// Registers the database kind with DBCleaner before handing out a connection, so
        /// DetachDatabases covers it.
        /// </summary>
        public static DbConnection GetConnection(eDatabase eDB)
        {
            DBCleaner.Instance.AddDatabaseForDetatch(eDB);            
            return DatabaseFactory.CreateDatabase().CreateConnection(eDB);
        }

        /// <summary>
        /// Converts the file at dbPath with MigrateMdb, points the Ace connection at the returned
        /// file and connects to it. The converted file, not dbPath, is queued in DBCleaner for
        /// deletion unless addToCleaner is false.
        /// </summary>
        public static DbConnection GetSourceConnection(string dbPath, bool addToCleaner = true, bool translateDatabase = false)
        {
            var dbEngine = DatabaseFactory.CreateDatabase();
            var newDbPath = ASRepository.Migration.DatabaseMigration.MigrateMdb(dbPath, translateDatabase);
            dbEngine.SetConnection(eDatabase.Ace, new DbFile(newDbPath));
            if (addToCleaner)
                DBCleaner.Instance.AddDatabaseForDelete(newDbPath);
            return dbEngine.CreateConnection(eDatabase.Ace);
        }

        /// <summary>
        /// The same conversion without a connection; the returned path is always queued for
        /// deletion.
        /// </summary>
        public static string MigrateDatabase(string dbPath)
        {
            var newDbPath = ASRepository.Migration.DatabaseMigration.MigrateMdb(dbPath, false);
            DBCleaner.Instance.AddDatabaseForDelete(newDbPath);
            return newDbPath;
        }

        /// <summary>
        /// Updates rows of a profile table by matching on Key and copying Value when it differs.
        /// Source keys absent from the destination are ignored, so no rows are added. Log handling
        /// matches MergeTable.
        /// </summary>
        public static LogItem MergeProfileTables(DbConnection destinationConnection, string tableName, DataTable sourceTable)
        {
            LogItem log = new LogItem();
            log.Message = string.Format(Properties.Resource.DBCoreSuccess1, tableName);
            IDatabase db = DatabaseFactory.CreateDatabase();
            string query = string.Format("SELECT * FROM [{0}]", tableName);
            using (DbConnection dbConn = destinationConnection)
            {
                DataTable destinationTable = new DataTable(tableName);
                try
                {
                    DbDataAdapter destinationAdapter;                    
                    
                    destinationAdapter = db.CreateDataAdapter();
                    destinationAdapter.SelectCommand = db.CreateCommand(query, destinationConnection);
                    DbCommandBuilder destinationBuilder = db.CreateCommandBuilder(destinationAdapter);
                    destinationBuilder.QuotePrefix = "[";
                    destinationBuilder.QuoteSuffix = "]";                    
                    destinationConnection.Open();
                    destinationAdapter.FillSchema(destinationTable, SchemaType.Source);                    
                    destinationAdapter.Fill(destinationTable);
                    log.ShouldLog = MergeProfileDataTables(sourceTable, ref destinationTable);
                    if (log.ShouldLog)
                    {
                        destinationAdapter.Update(destinationTable);
                    }
                    destinationAdapter.Dispose();
                }
                catch (Exception e)
                {
                    log.Success = false;
                    log.ShouldLog = true;
                    log.Message = string.Format(Properties.Resource.DBCoreError2, tableName, e.Message);
                    return log;
                }
            }
            return log;
        }

        private static bool MergeProfileDataTables(DataTable sourceTable, ref DataTable destinationTable)
        {
            bool shouldChange = false;
            foreach (DataRow sr in sourceTable.Rows)
            {
                // Find with one value needs the destination key loaded by FillSchema to be a
                // single column, matched here against the source's Key.
                DataRow destinationRow = destinationTable.Rows.Find(sr["Key"]);        
                if (destinationRow != null)
                {
                    if (!destinationRow["Value"].Equals(sr["Value"]))
                    {
                        destinationRow["Value"] = sr["Value"];
                        shouldChange = true;
                    }
                }                
            }
            return shouldChange;
        }

        /// <summary>
        /// Appends source rows whose JointName, JointControl, AllowedSectionType and AllowedSection
        /// match no destination row, giving each a fresh int Key; existing rows are never changed.
        /// Each source row scans the whole destination, so the work grows with the product of both
        /// row counts.
        /// </summary>
        private static bool MergeGUIAllowedSectionDataTables(DataTable sourceTable, ref DataTable destinationTable)
        {
            bool shouldChange = false;
            // Starts from the largest destination Key. An empty destination makes Max throw, which
            // the caller's catch reports as a failed merge.
            int keysLength = (from r in destinationTable.AsEnumerable()
                              select r.Field<int>("Key")).Max();
            foreach (DataRow sr in sourceTable.Rows)
            {
                bool isOk = false;
                foreach (DataRow dr in destinationTable.Rows)
                {
                    if (sr["JointName"].Equals(dr["JointName"]) && sr["JointControl"].Equals(dr["JointControl"]) &&
                        sr["AllowedSectionType"].Equals(dr["AllowedSectionType"]) && sr["AllowedSection"].Equals(dr["AllowedSection"]))
                    {
                        isOk = true;
                        break;
                    }
                }
                if (!isOk)
                {                 
                    // Steps up to the first free key. With a largest key of 12, the first new row
                    // gets 13 and the next gets 14, because the counter carries over and 13 is
                    // then taken.
                    while (destinationTable.Rows.Find(keysLength) != null)
                    {
                        keysLength++;
                    }
                    DataRow destinationRow = destinationTable.NewRow();
                    destinationRow["Key"] = keysLength;
                    destinationRow["JointName"] = sr["JointName"];
                    destinationRow["JointControl"] = sr["JointControl"];
                    destinationRow["AllowedSectionType"] = sr["AllowedSectionType"];
                    destinationRow["AllowedSection"] = sr["AllowedSection"];
                    destinationTable.Rows.Add(destinationRow);
                    shouldChange = true;
                }
            }
            return shouldChange;
        }

        /// <summary>
        /// The same load, merge and conditional update as MergeTable, using the four-column match
        /// of MergeGUIAllowedSectionDataTables.
        /// </summary>
        public static LogItem MergeGUIAllowedSectionTables(DbConnection destinationConnection, string tableName, DataTable sourceTable)
        {
            LogItem log = new LogItem();
            log.Message = string.Format(Properties.Resource.DBCoreSuccess1, tableName);
            IDatabase db = DatabaseFactory.CreateDatabase();
            string query = string.Format("SELECT * FROM [{0}]", tableName);
            using (DbConnection dbConn = destinationConnection)
            {
                DataTable destinationTable = new DataTable(tableName);
                try
                {
                    DbDataAdapter destinationAdapter;

                    destinationAdapter = db.CreateDataAdapter();
                    destinationAdapter.SelectCommand = db.CreateCommand(query, destinationConnection);
                    DbCommandBuilder destinationBuilder = db.CreateCommandBuilder(destinationAdapter);
                    destinationBuilder.QuotePrefix = "[";
                    destinationBuilder.QuoteSuffix = "]";
                    destinationConnection.Open();
                    destinationAdapter.FillSchema(destinationTable, SchemaType.Source);
                    destinationAdapter.Fill(destinationTable);
                    log.ShouldLog = MergeGUIAllowedSectionDataTables(sourceTable, ref destinationTable);
                        
                    if (log.ShouldLog)
                    {
                        destinationAdapter.Update(destinationTable);
                    }
                    destinationAdapter.Dispose();
                }
                catch (Exception e)
                {
                    log.Success = false;
                    log.ShouldLog = true;
                    log.Message = string.Format(Properties.Resource.DBCoreError2, tableName, e.Message);
                    return log;
                }
            }
            return log;
        }

        /// <summary>
        /// Wraps the name in a DbFile and returns the IDatabase's result unchanged.
        /// </summary>
        public static int DetachDatabase(string dbName)
        {
             IDatabase db = DatabaseFactory.CreateDatabase();
            return db.DetachDatabase(new DbFile(dbName), true);
        }
    }
}
