// Stand-in for the steel host's database access: the base of its database classes, reading whole tables of the host database.
using System.Data;
using System.Text.RegularExpressions;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class DatabaseAccessBasis
    {
        /// <summary>The table's rows; null when the name is not a table of the database.</summary>
        public DataTable ReadTable(string tableName)
        {
            if (!Regex.IsMatch(tableName ?? "", @"^\w+$") ||
                DSCODBCCOMLib.HostDatabase.Scalar("SELECT name FROM sqlite_master WHERE type = 'table' AND name = $n", ("$n", tableName)) == null)
                return null;
            DataTable t = DSCODBCCOMLib.HostDatabase.Query("SELECT * FROM [" + tableName + "]");
            t.TableName = tableName;
            return t;
        }
    }
}
