// Stand-in for the steel host's database repository library: brings an earlier version's database file to the current format, as a copy.
using System;
using System.IO;
using System.Text;

namespace ASRepository.Migration
{
    public static class DatabaseMigration
    {
        /// <summary>
        /// Copies the database to a new file in the temporary folder and returns its path. Only SQLite files are in the
        /// current format here; an Access file would need the Access engine, which this stand-in has not. Translation of
        /// texts needs the host's language tables, so a translated copy is the same as an untranslated one.
        /// </summary>
        public static string MigrateMdb(string path, bool translate)
        {
            var header = new byte[16];
            using (var f = File.OpenRead(path))
                if (f.Read(header, 0, 16) < 16 || Encoding.ASCII.GetString(header) != "SQLite format 3\0")
                    throw new NotSupportedException("Only SQLite databases can be migrated here: " + path);
            string copy = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(path) + "_" + Guid.NewGuid().ToString("N") + "." + new HostDatabaseProvider().GetDatabaseFileExtension());
            File.Copy(path, copy);
            return copy;
        }
    }
}
