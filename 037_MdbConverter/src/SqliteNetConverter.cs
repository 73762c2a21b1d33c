/*
 * Replaces the ODBC paths of the SQLite writer with System.Data.SQLite. It creates an empty file,
 * and each table creation and each import opens its own connection to the file and closes it when
 * finished. The DDL generation and type mapping are inherited unchanged.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SQLite;

namespace MdbConverter
{
    class SQLiteNetConverter : SQLiteConverter
    {
        public SQLiteNetConverter(string _dbPath, DataSet _sourceDataset) : base(_dbPath, _sourceDataset) { }

        public override bool createDbFile()
        {
             // CreateFile makes an empty database file, replacing any file already at that path.
             // The tables are added later by createTable.
             SQLiteConnection.CreateFile(DatabasePath);
             return true;
        }

        public override bool createTable(DataTable table)
        {
            string createTableSql = buildCreateTableSql(table);
            // The connection lives only for this statement, so no connection stays open between
            // tables.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + DatabasePath))
            {
                conn.Open();
                SQLiteCommand createTableCmd = new SQLiteCommand(createTableSql, conn);
                try
                {
                    createTableCmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Program.logMessage(string.Format("Exception:{0} while executing statement <{1}>", e.Message, createTableSql));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// All inserts for one table run on the connection holding the open transaction and are
        /// committed together at the end. On an error, the retry sends only the rows still Added,
        /// because rows already inserted were accepted during the first Update.
        /// </summary>
        public override void importData(DataTable table)
        {
            // set rows as added because odbc provider(!!not .net provider) is not updating rows with non standard primary key. Eg primary key of type binary.
            foreach (DataRow row in table.Rows)
            {
                row.SetAdded();
            }

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + DatabasePath))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(string.Format("SELECT * FROM [{0}]", table.TableName), conn))
                    {
                        
                        // The builder generates the INSERT command from the SELECT schema. The
                        // brackets quote table and column names that contain spaces or symbols.
                        System.Data.Common.DbCommandBuilder builder = new SQLiteCommandBuilder(adapter);
                        builder.QuotePrefix = "[";
                        builder.QuoteSuffix = "]";
                        try
                        {
                            adapter.Update(table);
                        }
                        catch (Exception e)
                        {
                            Program.logMessage(string.Format("Error while updating table \"{0}\".Exception is {1}", table.TableName, e.Message));
                            // With ContinueUpdateOnError, each row that fails again is marked with
                            // an error and skipped, and the remaining rows are still inserted
                            // before the commit.
                            adapter.ContinueUpdateOnError = true;
                            adapter.Update(table);
                        }
                    }
                    trans.Commit();
                }
            }
        }

    }
}
