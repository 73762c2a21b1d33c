/*
 * Hands out one shared, lazily created connection to the rules database and uses it to read a
 * table's column layout. The Connection getter creates the connection through the database factory
 * on first use and tries to reopen it whenever it is closed or broken. GetColumns checks the table
 * name, fills a DataSet from a select-all query on that connection, and returns the first table's
 * columns.
 */
using ASRepository;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ASBaseLibrary
{
    public class RulesDbAccess
    {
        /// <summary>
        /// Shared by all callers and assigned only inside the Connection getter.
        /// </summary>
        public static DbConnection ThisConnection;

        public RulesDbAccess()
        {
        }

        public static DbConnection Connection
        {
            get
            {
                DbConnection connection;
                try
                {
                    IDatabase database = DatabaseFactory.CreateDatabase();
                    if (ThisConnection == null)
                    {
                        ThisConnection = database.CreateConnection(eDatabase.RulesDb);
                    }

                    // If Open fails, the error is swallowed, so the returned connection may still
                    // be closed.
                    if (ThisConnection.State == ConnectionState.Broken | ThisConnection.State == ConnectionState.Closed)
                    {
                        try
                        {
                            ThisConnection.Open();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            Exception exception1 = ex;
                            ProjectData.ClearProjectError();
                        }
                    }

                    connection = ThisConnection;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    throw ex;
                }

                return connection;
            }
        }

        internal static DataColumnCollection GetColumns(string TableName)
        {
            DataColumnCollection dataColumnCollection;
            try
            {
                IDatabase database = DatabaseFactory.CreateDatabase();
                // Allows only letters, digits, underscores, dots and square brackets, so
                // "[dbo].[Rules]" passes but a name with spaces or quotes throws before it reaches
                // the SQL text.
                if (TableName == null || !Regex.IsMatch(TableName, @"^[\w\.\[\]]+$"))
                {
                    throw new ArgumentException("Invalid table name.", "TableName");
                }
                string sqlStmt = "SELECT * FROM " + TableName;
                DbDataAdapter dataAdapter = database.CreateDataAdapter(sqlStmt, Connection);
                DataSet dataSet = new DataSet();
                _ = dataAdapter.Fill(dataSet);
                // Returns null when the fill yields no table.
                dataColumnCollection = dataSet.Tables.Count <= 0 ? null : dataSet.Tables[0].Columns;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                throw ex;
            }

            return dataColumnCollection;
        }
    }
}
