/*
 * Rejects a value that does not appear in one column of a database table, using a COM ODBC table
 * object created once per validator. Each call selects the table and sets Value as the search
 * criterion on m_Column. It throws a localized message when Search reports no match.
 */
using System;

namespace ASBaseLibrary
{
    // performs a validation that the object is in the database table
    public class ExistsInTableValidation : BaseValidation
    {
        /// <summary>
        /// Message ID looked up through GetGUIString for the not-found error.
        /// </summary>
        private const int ID_NOT_IN_TABLE = 20098;

        private string m_TableName;
        private int m_Column;
        private DSCODBCCOMLib.OdbcTable m_DatabaseTable;

        public ExistsInTableValidation(string TableName, int Column)
        {
            this.m_TableName = TableName;
            this.m_Column = Column;
            this.m_DatabaseTable = new DSCODBCCOMLib.OdbcTable();
        }

        public override void Validation(object Value)
        {
            try
            {
                base.Validation(Value);

                // The table is selected again on every call, with the name passed through the DSN
                // helper before use.
                m_DatabaseTable.SetCurrent(GeneralHelpers.AddAstorRulesDSNToTableName(m_TableName));
                m_DatabaseTable.AddSearchCriteria(m_Column, Value);

                // Search gives -1 when no row has Value in m_Column.
                if (Convert.ToString(m_DatabaseTable.Search()) == "-1")
                {
                    // Value not in table
                    throw new Exception(GeneralHelpers.DatabaseUtilities.GetGUIString(ID_NOT_IN_TABLE));
                }
            }
            catch (Exception exc)
            {
                Exception exception = exc;
                throw exception;
            }
        }
    }
}
