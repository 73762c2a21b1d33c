/*
 * Reads an Access .mdb file into the DataSet over the pooled ODBC connection, one table at a time.
 * It skips system and mapping tables, patches the schema of one known table before loading its
 * rows, and can drop obsolete tables and rows. Schema is loaded before data so that keys and
 * nullability are in place when the rows arrive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;

namespace MdbConverter
{
    class MdbReader : DbReaderBase
    {

        public MdbReader(string _mdbPath, bool _skipObsolete) : base(_mdbPath, _skipObsolete)
        {
        }
        protected override void FillDataset()
        {
            List<string> tableNameList = GetTableNameList();
            foreach (string tableName in tableNameList)
            {
                // The adapter uses the shared pooled connection and does not own it, so disposing
                // the adapter leaves the connection open for the next table.
                using (OdbcDataAdapter adapter = new OdbcDataAdapter(string.Format("SELECT * FROM [{0}]", tableName), ConnectionManager.Instance.getOpenConnection(dbPath)))
                {
                    // FillSchema runs before Fill so primary keys and column constraints exist
                    // before the rows load. It must also run before ApplyTableStructureExceptions,
                    // which edits that schema.
                    adapter.FillSchema(ds, SchemaType.Source, tableName);
                    ApplyTableStructureExceptions(ds.Tables[tableName]);

                    // A ConstraintException is only logged. The table keeps whatever rows were
                    // loaded and the loop moves on to the next table.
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
            // Row filtering runs after every table is loaded, because it scans the whole DataSet.
            if (skipObsolete)
                ExcludeObsoleteData();
        }

        private void ApplyTableStructureExceptions(DataTable table)
        {
            // FillSchema may not have created the table, so the lookup can return null.
            if (table == null) return;
            // Exception for KEY field in 'RUS_AngleSuppEl' table 
            // ODBC engine fills this field but drops primary key type
            if (table.TableName == "RUS_AngleSuppEl")
            {
                DataColumn keyColumn = table.Columns["KEY"];
                DataColumn countryColumn = table.Columns["Country/Standard"];
                if (keyColumn != null)
                {
                    DataColumn[] keys = { keyColumn };
                    table.PrimaryKey = keys;
                }
                if (countryColumn != null)
                {
                    countryColumn.AllowDBNull = true;
                }

            }
        }

        private List<string> GetTableNameList()
        {
            List<string> ret = new List<string>();
            // Column 2 of each row of the ODBC "Tables" schema holds the table name.
            DataTable tableNames = ConnectionManager.Instance.getOpenConnection(dbPath).GetSchema("Tables");
            foreach (DataRow row in tableNames.Rows)
            {
                string tableName = (string)(row.ItemArray[2]);
                if (!isSystemTable(tableName) && !isObsoleteTable(tableName))
                    ret.Add(tableName);
            }
            return ret;
        }
        private bool isObsoleteTable(string tableName)
        {
            // Obsolete tables are excluded only when skipping is on. The prefix match ignores
            // case, so "ZZZOBSOLETE_x" is excluded as well.
            return skipObsolete && tableName.StartsWith("zzzObsolete", StringComparison.InvariantCultureIgnoreCase);
        }
        private bool isSystemTable(string tableName)
        {
            // The "MSys" check is case-sensitive, while the INFOMAPPING check ignores case.
            return tableName.StartsWith("MSys") || tableName.StartsWith("INFOMAPPING", StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Removes rows whose RunName or StandardName column, or the TableName column of
        /// ProfileMasterTable, starts with zzzObsolete. Each check applies only when that column
        /// exists and holds strings.
        /// </summary>
        private void ExcludeObsoleteData()
        {
            foreach (DataTable table in ds.Tables)
            {
                if (table.Columns.Contains("RunName") && table.Columns["RunName"].DataType.ToString() == "System.String")
                {
                    // Select returns an array, so removing rows while looping over it does not
                    // disturb the loop. Rows.Remove drops them outright rather than marking them
                    // deleted.
                    DataRow[] rows = table.Select("RunName LIKE 'zzzObsolete%'");
                    foreach (DataRow row in rows)
                    {
                        table.Rows.Remove(row);
                    }
                }
                if (table.Columns.Contains("StandardName") && table.Columns["StandardName"].DataType.ToString() == "System.String")
                {
                    DataRow[] rows = table.Select("StandardName LIKE 'zzzObsolete%'");
                    foreach (DataRow row in rows)
                    {
                        table.Rows.Remove(row);
                    }
                }
                if (table.TableName == "ProfileMasterTable" && table.Columns.Contains("TableName") && table.Columns["TableName"].DataType.ToString() == "System.String")
                {
                    DataRow[] rows = table.Select("TableName LIKE 'zzzObsolete%'");
                    foreach (DataRow row in rows)
                    {
                        table.Rows.Remove(row);
                    }
                }
            }
        }
    }
}
