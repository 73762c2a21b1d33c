/*
 * Picks the writer for an output path from its extension.
 */
using System;

namespace MdbConverter
{
    public static class DbFactory
    {
        public static DbConverter Get(string dbPath, System.Data.DataSet ds)
        {
            // ToLower makes ".MDF" match too. Any extension other than .mdf, including none, gets
            // the SQLite writer.
            switch (System.IO.Path.GetExtension(dbPath).ToLower())
            {
                case ".mdf":
                    return new SQLServerConverter(dbPath, ds);
                case ".sqlite":
                default: // if no valid converter sqlite one should be returned
                    return new SQLiteNetConverter(dbPath, ds);
            }
        }
    }
}
