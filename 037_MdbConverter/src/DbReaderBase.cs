/*
 * Shared base for source readers. It holds the source path, the obsolete-data flag and a DataSet
 * named after the file, and fills that DataSet on first request.
 */
using System.Data;
using System.IO;

namespace MdbConverter
{
    internal abstract class DbReaderBase : IDbReader
    {
        protected string dbPath;
        protected DataSet ds = null;
        protected bool skipObsolete = false; // obsolete records should not be transfered to sqlite

        public DbReaderBase(string _dbPath, bool _skipObsolete)
        {
            dbPath = _dbPath;
            skipObsolete = _skipObsolete;
            // Example: "C:\db\Parts.mdb" gives a DataSet named "Parts". Writers later use this
            // name, for instance as the SQL Server database name.
            ds = new DataSet(Path.GetFileNameWithoutExtension(dbPath));
        }
        
        /// <summary>
        /// Fills lazily, so repeated calls return the same DataSet. If a fill produced no tables,
        /// the next call fills again.
        /// </summary>
        public DataSet GetDataset()
        {
            if (ds.Tables.Count == 0)
            {
                FillDataset();
            }
            return ds;
        }
        protected abstract void FillDataset();
    }
}
