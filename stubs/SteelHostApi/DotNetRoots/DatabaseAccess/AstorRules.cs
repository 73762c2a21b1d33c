// Stand-in for the steel host's database access: the connection-rule tables.
using System;
using System.Data;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class AstorRules : DatabaseAccessBasis
    {
        public static AstorRules Instance { get; } = new AstorRules();

        /// <summary>Fills a combo box with the first column of a rules table, in row order.</summary>
        public void fillComboWithItemsFromTable(string tableName, ref ComboBox combo)
        {
            combo.Items.Clear();
            DataTable t = DSCODBCCOMLib.HostDatabase.Query("SELECT * FROM \"" + DSCODBCCOMLib.HostDatabase.TableOf(tableName).Replace("\"", "") + "\"");
            foreach (DataRow row in t.Rows)
                combo.Items.Add(Convert.ToString(row[0]));
        }
    }
}
