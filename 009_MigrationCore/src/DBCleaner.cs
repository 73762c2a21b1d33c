/*
 * Collects databases to clean up after a migration in one lazily created shared instance: file
 * paths to detach and delete, database kinds to detach, and backups already recorded. Other code
 * registers entries while migrating; DeleteDatabases and DetachDatabases act on them later, and
 * Reset empties all three lists for a new run. Every Add method ignores values already in its
 * list.
 */
using ASRepository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MigrationCore
{
    public class DBCleaner
    {
        private static DBCleaner instance;
        private List<string> databasesForDelete;
        private List<eDatabase> databasesForDetatch;
        private List<DBEnum> databaseBackups;

        private DBCleaner()
        {
            databasesForDelete = new List<string>();
            databasesForDetatch = new List<eDatabase>();
            databaseBackups = new List<DBEnum>();
        }

        public static DBCleaner Instance
        {
            get
            {
                if (instance == null)
                    instance = new DBCleaner();
                return instance;
            }
        }

        public void AddDatabaseForDelete(string db)
        {
            if (string.IsNullOrEmpty(db))
                return;
            if (databasesForDelete.Contains(db))
                return;
            databasesForDelete.Add(db);
        }

        public void AddDatabaseForDetatch(eDatabase db)
        {
            if (databasesForDetatch.Contains(db))
                return;
            databasesForDetatch.Add(db);
        }

        /// <summary>
        /// Returns true only the first time a value is added after Reset; a repeat leaves the list
        /// unchanged and returns false.
        /// </summary>
        public bool AddBackUps(DBEnum db)
        {
            if (databaseBackups.Contains(db))
                return false;
            databaseBackups.Add(db);
            return true;
        }

        public void Reset()
        {
            databasesForDelete.Clear();
            databasesForDetatch.Clear();
            databaseBackups.Clear();
        }
        
        public void DeleteDatabases()
        {
            foreach(var file in databasesForDelete)
            {
                string ldfFile = "";
                if (Path.GetExtension(file) == ".mdf")
                {
                    ldfFile = "_log.ldf";
                }
                else
                {
                    ldfFile = "";
                }
                // For an .mdf file the extension text is replaced with the log suffix, e.g.
                // C:\db\a.mdf becomes C:\db\a_log.ldf. For any other extension the extension is
                // removed, so the second delete targets the path without it.
                string ldfPath = Path.GetFullPath(file).Replace(Path.GetExtension(file), ldfFile);
                DatabaseHandler.DetachDatabase(file);
                FileManager.DeleteFile(file);
                FileManager.DeleteFile(ldfPath);
            }
        }

        public void DetachDatabases()
        {
            var dfExt = DatabaseHandler.GetDBExtension();
            foreach(var file in databasesForDetatch)
            {
                // Each detach has its own try, so a failure on one database does not stop the
                // rest.
                try
                {
                    string sourcedataSource =
                        DatabaseFactory.CreateDatabase().GetDatabasePath(file);
                    DatabaseHandler.DetachDatabase(sourcedataSource);
                }
                catch (Exception ex)
                {
                }
            }
        }

    }
    
}
