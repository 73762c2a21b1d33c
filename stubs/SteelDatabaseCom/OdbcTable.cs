// Stand-in for the steel host's database COM library: a table cursor with search criteria and a current row.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DSCODBCCOMLib
{
    public class OdbcTable
    {
        private DataTable m_Table;
        private DataRow m_Current;
        private readonly List<(int Column, object Value)> m_Criteria = new List<(int, object)>();

        /// <summary>Makes the named table current ("DSN.Table"), clearing the criteria and the current row.</summary>
        public void SetCurrent(string TableName)
        {
            string name = HostDatabase.TableOf(TableName);
            if (!Regex.IsMatch(name, @"^\w+$")) throw new ArgumentException("Invalid table name.", nameof(TableName));
            m_Table = HostDatabase.Query("SELECT * FROM [" + name + "]");
            m_Current = null;
            m_Criteria.Clear();
        }

        public void AddSearchCriteria(int Column, object Value) => m_Criteria.Add((Column, Value));

        /// <summary>Finds the first row matching every criterion, makes it current and returns its key (column 0); -1 when none matches. The criteria are cleared.</summary>
        public object Search()
        {
            var criteria = m_Criteria.ToArray();
            m_Criteria.Clear();
            foreach (DataRow row in m_Table.Rows)
                if (Array.TrueForAll(criteria, c => Same(row[c.Column], c.Value)))
                {
                    m_Current = row;
                    return row[0];
                }
            return -1;
        }

        public void SetCurrentKey(object Key)
        {
            foreach (DataRow row in m_Table.Rows)
                if (Same(row[0], Key)) { m_Current = row; return; }
            throw new InvalidOperationException("No row has the key " + Key);
        }

        public object GetAt(int Column)
        {
            if (m_Current == null) throw new InvalidOperationException("No current row in " + m_Table?.TableName);
            var v = m_Current[Column];
            return v is DBNull ? null : v;
        }

        public int RowCount => m_Table.Rows.Count;

        internal static bool Same(object cell, object value)
        {
            if (cell is DBNull || cell == null) return value == null;
            if (value == null) return false;
            if (value is bool b) value = b ? 1 : 0;
            if (double.TryParse(Convert.ToString(cell, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var a) &&
                double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                return Math.Abs(a - d) < 1e-9;
            return string.Equals(Convert.ToString(cell, CultureInfo.InvariantCulture), Convert.ToString(value, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }
    }
}
