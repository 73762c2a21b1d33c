/*
 * Writes the DataSet into a SQLite file through the pooled ODBC connection. The file is created by
 * copying an embedded resource. Each table is created from generated DDL and then filled by
 * inserts inside one transaction, with a row-by-row retry if that fails. Foreign keys and
 * detaching are not done.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;

namespace MdbConverter
{
    public class SQLiteConverter : DbConverter
    {
        public SQLiteConverter(string _dbPath, DataSet _sourceDataset) : base(_dbPath, _sourceDataset) { }

        public override bool createDbFile()
        {
            // The file is rebuilt from the bytes of the embedded resource, and any existing file
            // at that path is overwritten.
            byte[] result = MdbConverter.Properties.Resources.Empty;
            File.WriteAllBytes(DatabasePath, result);
            return true;
        }

        public override bool createTable(DataTable table)
        {
            string createTableSql = buildCreateTableSql(table);
            // The connection comes from ConnectionManager, which keeps it open across tables, so
            // this method neither opens nor closes it.
            OdbcCommand createTableCmd = new OdbcCommand(createTableSql, ConnectionManager.Instance.getOpenConnection(DatabasePath));
            try
            {
                createTableCmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Program.logMessage(string.Format("Exception:{0} while executing statement <{1}>", e.Message, createTableSql));
                return false;
            }
            return true;
        }

        public override void importData(DataTable table)
        {
            // set rows as added because odbc provider(!!not .net provider) is not updating rows with non standard primary key. Eg primary key of type binary.
            foreach (DataRow row in table.Rows)
            {
                row.SetAdded();
            }

            // The same pooled connection that created the tables.
            OdbcConnection conn = ConnectionManager.Instance.getOpenConnection(DatabasePath);
            using (OdbcDataAdapter adapter = new OdbcDataAdapter(string.Format("SELECT * FROM [{0}]", table.TableName), conn))
            {
                OdbcCommandBuilder builder = new OdbcCommandBuilder(adapter);
                builder.QuotePrefix = "[";
                builder.QuoteSuffix = "]";
                // Only the INSERT command is needed, since every row was marked Added above.
                adapter.InsertCommand = builder.GetInsertCommand();
                OdbcTransaction updateTransaction = conn.BeginTransaction();
                adapter.InsertCommand.Transaction = updateTransaction;
                // Rows stay Added while Update runs, so a rollback leaves them ready to be
                // inserted again. AcceptChanges is called only after a successful commit.
                adapter.AcceptChangesDuringUpdate = false;
                try
                {
                    adapter.Update(table);
                    updateTransaction.Commit();
                    table.AcceptChanges();
                }
                catch (Exception e)
                {
                    // The retry runs without the transaction. ContinueUpdateOnError marks each
                    // failing row with an error and inserts the rest.
                    updateTransaction.Rollback();
                    adapter.InsertCommand.Transaction = null;
                    adapter.AcceptChangesDuringUpdate = true;
                    Program.logMessage(string.Format("Error while updating table \"{0}\".Exception is {1}", table.TableName, e.Message));
                    adapter.ContinueUpdateOnError = true;
                    adapter.Update(table);
                }
            }
        }


        /// <summary>
        /// Example: a String column Name with MaxLength 50 and nulls not allowed, and primary key
        /// Name, give "CREATE TABLE [T] ([Name] TEXT(50) NOT NULL,PRIMARY KEY([Name]))".
        /// </summary>
        public string buildCreateTableSql(DataTable table)
        {
            string SqlTable = "";
            for (int j = 0; j < table.Columns.Count; j++)
            {
                DataColumn currentCol = table.Columns[j];
                SqlTable = SqlTable + "[" + currentCol.ColumnName + "] ";
                SqlTable = SqlTable + SQLGetType(currentCol) + " ";
                if (!currentCol.AllowDBNull)
                {
                    SqlTable += "NOT NULL";
                }
                if (currentCol.Unique)
                {
                    SqlTable += " UNIQUE";
                }
                SqlTable += ",";
            }
            // Removes the comma left after the last column, before the optional primary key clause
            // is appended.
            SqlTable = SqlTable.TrimEnd(new char[] { ',' });
            if (table.PrimaryKey.Length > 0)
            {
                SqlTable += ",PRIMARY KEY(";
                foreach (DataColumn pkcol in table.PrimaryKey)
                {
                    SqlTable = SqlTable + "[" + pkcol.ColumnName + "],";
                }
                SqlTable = SqlTable.TrimEnd(new char[] { ',' });
                SqlTable += ")";
            }
            return string.Format("CREATE TABLE [{0}] ({1})", table.TableName, SqlTable);
        }

        /// <summary>
        /// Maps a column's .NET type to a type name for the SQLite DDL. Types not listed here
        /// become BLOB.
        /// </summary>
        private string SQLGetType(DataColumn col)
        {
            string strType;
            Type myType = col.DataType;
            switch (myType.ToString())
            {
                case "System.String":
                    // Example: MaxLength 40 gives TEXT(40), and 300 gives TEXT.
                    if (col.MaxLength < 256) strType = "TEXT(" + col.MaxLength.ToString() + ")";
                    else strType = "TEXT";
                    break;
                case "System.Byte":
                    strType = "BYTE";
                    break;

                case "System.Int16":
                case "System.SByte":
                    strType = "SMALLINT";
                    break;

                case "System.Int32":
                case "System.UInt16":
                    // The exact name INTEGER is what lets a single-column SQLite primary key alias
                    // the rowid and so auto-increment. The name INT does not do this.
                    if (col.AutoIncrement)
                        strType = "INTEGER";
                    else
                        strType = "INT";
                    break;

                case "System.Int64":
                case "System.UInt32":
                    strType = "LONG";
                    break;
                case "System.Single":
                    strType = "REAL";
                    break;
                case "System.Double":
                    strType = "DOUBLE";
                    break;
                case "System.Decimal":
                    strType = "NUMERIC";
                    break;
                case "System.DateTime":
                    strType = "DATE";
                    break;
                case "System.Boolean":
                    strType = "BIT";
                    break;
                default:
                    strType = "BLOB";
                    break;
            }
            return strType;

        }

        public override void addRelations()
        {
            // not supported 
            Console.WriteLine("Foreign key constraint are not created because SQLite doesn't support the ADD CONSTRAINT variant of the ALTER TABLE command");
        }

        /// <summary>
        /// A SQLite file is not attached to a server, so convert's final step has nothing to do
        /// here.
        /// </summary>
        public override void detachDatabase()
        {

        }
    }
}
