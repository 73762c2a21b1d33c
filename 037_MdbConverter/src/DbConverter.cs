/*
 * Base for writers that turn an in-memory DataSet into a new database file. convert first calls
 * createDbFile. If that succeeds, it creates and fills each table in turn, then calls
 * detachDatabase; subclasses supply each of these steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MdbConverter
{
    public abstract class DbConverter
    {
        private string databasePath;
        private DataSet sourceDatabase;

        public DbConverter(string dbPath, DataSet ds)
        {
            databasePath = dbPath;
            // Names of SQL Server system databases. A dataset with one of these names cannot
            // become a new database of the same name.
            List<string> sysDatabases = new List<string>(new string[] { "master", "model", "msdb", "tempdb"});
            // Example: master.mdb is read into a dataset named "master". For an .mdf target it
            // becomes "master_AS_database". The DataSet instance itself is renamed, so the new
            // name also holds for any later converter given the same dataset.
            if (System.IO.Path.GetExtension(dbPath).ToLower() == ".mdf" && sysDatabases.Contains(ds.DataSetName))
            {
                // some systems will not allow modifying system objects
                // changing name to ensure success of operation
                ds.DataSetName += "_AS_database";
            }
            sourceDatabase = ds;
        }
        protected string DatabasePath { get { return databasePath; } }
        protected DataSet SourceDatabase { get { return sourceDatabase; } }

        public abstract bool createDbFile();

        /// <summary>
        /// Data is imported only when the table was created. An import exception is logged and
        /// swallowed, so the remaining tables are still converted.
        /// </summary>
        public virtual void convertTable(DataTable table)
        {
            if (createTable(table))
            {
                try
                {
                    importData(table);
                }
                catch (Exception e)
                {
                    Program.logMessage("Exception caught : " + e.Message);
                }
            }
        }
        public abstract bool createTable(DataTable t);

        public abstract void importData(DataTable t);
        public abstract void addRelations();
        public abstract void detachDatabase();

        /// <summary>
        /// When createDbFile returns false, no tables are written and detachDatabase is not called.
        /// </summary>
        public virtual void convert()
        {
            if (createDbFile())
            {
                foreach (DataTable table in sourceDatabase.Tables)
                {
                    convertTable(table);
                }
                detachDatabase();
            }
        }
        /// <summary>
        /// A missing relations table yields an empty table with no columns, which callers can test
        /// with Columns.Count == 0.
        /// </summary>
        public virtual DataTable getRelationsTable()
        {
            if (!sourceDatabase.Tables.Contains("InfoTableRelations"))
            {
                Program.logMessage(string.Format("{0} table was not found.", "InfoTableRelations"));
                return new DataTable("InfoTableRelations");
            }
            return sourceDatabase.Tables["InfoTableRelations"];
        }
    }
}
