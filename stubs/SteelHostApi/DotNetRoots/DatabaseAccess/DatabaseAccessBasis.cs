// Stand-in for the steel host's database access: the base of its database classes, reading whole tables of the host database.
using System.Data;
using System.Text.RegularExpressions;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class DatabaseAccessBasis
    {
        public bool TableExist(string tableName) =>
            DSCODBCCOMLib.HostDatabase.Scalar("SELECT name FROM sqlite_master WHERE type = 'table' AND name = $n COLLATE NOCASE", ("$n", tableName ?? "")) != null;

        /// <summary>The table's rows; null when the name is not a table of the database.</summary>
        public DataTable ReadTable(string tableName)
        {
            if (!Regex.IsMatch(tableName ?? "", @"^\w+$") ||
                DSCODBCCOMLib.HostDatabase.Scalar("SELECT name FROM sqlite_master WHERE type = 'table' AND name = $n COLLATE NOCASE", ("$n", tableName)) == null)
                return null;
            DataTable t = DSCODBCCOMLib.HostDatabase.Query("SELECT * FROM [" + tableName + "]");
            t.TableName = tableName;
            return AsLongIntegers(t);
        }

        /// <summary>Whole-number columns come back as 32-bit integers, as from the host's database driver.</summary>
        private static DataTable AsLongIntegers(DataTable t)
        {
            DataTable r = t.Clone();
            foreach (DataColumn c in r.Columns)
                if (c.DataType == typeof(long)) c.DataType = typeof(int);
            foreach (DataRow row in t.Rows) r.ImportRow(row);
            r.TableName = t.TableName;
            return r;
        }
    }
}
