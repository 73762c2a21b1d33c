using System;

namespace ASBaseLibrary
{
    // performs a validation that the object is in the database table
    public class ExistsInTableValidation : BaseValidation
    {
        private const int ID_NOT_IN_TABLE = 20098;

        private string m_TableName;
        private int m_Column;
        private DSCODBCCOMLib.OdbcTable m_DatabaseTable;

        /// <summary>
        /// Stores only the table name and column; the table object is not assigned here.
        /// </summary>
        public ExistsInTableValidation(string TableName, int Column)
        {
            this.m_TableName = TableName;
            this.m_Column = Column;
        }

        public override void Validation(object Value)
        {
            try
            {
                base.Validation(Value);

                // The table name is passed through AddAstorRulesDSNToTableName before use, so
                // callers give the bare name.
                m_DatabaseTable.SetCurrent(GeneralHelpers.AddAstorRulesDSNToTableName(m_TableName));
                m_DatabaseTable.AddSearchCriteria(m_Column, Value);

                // A null result from Search means no row has Value in m_Column.
                if (m_DatabaseTable.Search() == null)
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
