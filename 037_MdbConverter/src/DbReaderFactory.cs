/*
 * Maps a source file extension to its reader.
 */
using System.IO;

namespace MdbConverter
{
    class DbReaderFactory
    {
        /// <summary>
        /// Returns null for anything other than .mdb or .mdf, whatever the case. parseCmdLine uses
        /// that null to reject the input.
        /// </summary>
        public static IDbReader GetReader(string dbPath, bool skipObsolete)
        {
            IDbReader reader = null;
            switch(Path.GetExtension(dbPath).ToLower())
            {
                case ".mdb":
                    reader = new MdbReader(dbPath, skipObsolete);
                    break;
                case ".mdf":
                    reader = new SqlServerReader(dbPath, skipObsolete);
                    break;
                default:
                    break;
            }
            return reader;
        }
    }
}
