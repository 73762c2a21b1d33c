/*
 * Wraps one INFO row and interprets it. Short is the table name, Status selects the kind of
 * translation, and the column spec is parsed into groups. Group 0 holds the language-independent
 * columns and group n the columns of language n; for LanguageDependentTables each group's first
 * name is a table. The parsed groups and unique-column list are built lazily by getColumns and
 * reused by every other builder here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace DatabaseTranslator
{
    class TranslationInfo
    {
        private DataRow row;
        /// <summary>
        /// Positions here must match the infoStatus strings below, which are compared with the
        /// row's Status text.
        /// </summary>
        enum eInfoStatus { kDeleted = 0, kNew, kRenamed, kLanguageDependent, kLanguageIndependent, kLanguageDependentTables}
        enum eInfoTableColumns { kShort = 0, kLong, kStatus }

        private string[] infoTableColumnNames = { "Short", "Long", "Status" };
        string[] infoStatus = { "Deleted", "New", "Renamed", "LanguageDependent", "LanguageIndependent", "LanguageDependentTables"};
        public TranslationInfo (DataRow _row)
        {
            this.row = _row;
        }

        public string TableName
        {
            get { return row[infoTableColumnNames[(int)eInfoTableColumns.kShort]] as string; }
        }

        public bool IsLanguageDependent
        {
            get { 
                string value = row[infoTableColumnNames[(int)eInfoTableColumns.kStatus]].ToString();
                return (value == infoStatus[(int)eInfoStatus.kLanguageDependent]);
            }
        }

        public bool IsLanguageDependentTables
        {
            get { 
                string value = row[infoTableColumnNames[(int)eInfoTableColumns.kStatus]].ToString();
                return (value == infoStatus[(int)eInfoStatus.kLanguageDependentTables]);
            }
        }

        List<List<string>> columns = null;
        List<string> uniqueColumns = null;
        /// <summary>
        /// Parses the spec once and caches it.
        /// "Name/UNIQUE,Descr;Name_en,Descr_en;Name_fr,Descr_fr" gives three groups and marks Name
        /// unique; empty pieces from doubled separators are dropped.
        /// </summary>
        public List<List<string>> getColumns()
        {
            if (columns != null)
                return columns;

            this.columns = new List<List<string>>();
            this.uniqueColumns = new List<string>();

            // Column groups are separate by ';'
            string[] columnsGroup = (this.row[1] as string).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            //Get all columns for every group and add them to the columns list
            foreach (string group in columnsGroup)
            {
                string[] colNames = group.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < colNames.Length; i++)
                {
                    string[] colPlusOptions = colNames[i].Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    colNames[i] = colPlusOptions[0];
                    // Only an option spelled UNIQUE, in any case, is recognised; other text after
                    // the slash is ignored.
                    if (colPlusOptions.Length > 1 && String.Compare(colPlusOptions[1], "UNIQUE", true) == 0)
                    {
                        this.uniqueColumns.Add(colPlusOptions[0]);
                    }
                }
                this.columns.Add(new List<string>(colNames));
            }

            return this.columns;
        }

        /// <summary>
        /// Returns false, with empty lists, when the index has no group; otherwise group 0 is the
        /// destination and the selected group the source.
        /// </summary>
        public bool getLanguageDependentInfo(int languageIndex, out List<string> languageDependent, out List<string> languageIndependent)
        {
            languageDependent = new List<string>();
            languageIndependent = new List<string>();
             List<List<string>> columns = this.getColumns();
            if (columns.Count > languageIndex)
            {
                languageIndependent.AddRange(columns[0]);
                languageDependent.AddRange(columns[languageIndex]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds one statement per column pair from the sqlUpdateLanguageIndependentColumns
        /// pattern, filled with table, independent column and language column, pairing as
        /// getLanguageDependentInfo does.
        /// </summary>
        internal List<string> buildQueriesForUpdateLanguageIndependentColumns(int languageIndex)
        {
            List<string> queries = new List<string>();
            List<string> languageDependent = null, languageIndependent = null;

            if (this.getLanguageDependentInfo(languageIndex, out languageDependent, out languageIndependent))
            {
                int count = Math.Min(languageDependent.Count, languageIndependent.Count); // should be equal count just in case 

                for (int i = 0; i < count; i++)
                {
                    string sql = string.Format(Properties.Resources.sqlUpdateLanguageIndependentColumns, this.TableName, languageIndependent[i], languageDependent[i]);

                    queries.Add(sql);
                }
            }

            return (queries);
        }

        /// <summary>
        /// Collects every existing column of groups 1 and up into one drop statement, the selected
        /// language included, since its values were already copied. Groups 1 and 2 with
        /// /DoNotDrop:2 give [Name_en],[Descr_en]. An empty list is returned when no such column
        /// exists.
        /// </summary>
        internal List<string> buildQueriesForDropLanguageDependentColumns()
        {
            List<string> queries = new List<string>();

            List<List<string>> columns = this.getColumns();
            // The schema is read at build time, after translateTable has saved, so only columns
            // still in the table are listed.
            DataTable table = DatabaseUtilities.readTable(this.TableName, DatabaseUtilities.eReadOptions.kReadSchema);
            string parmStr = string.Empty;


            for (int i = 1; i < columns.Count; i++)
            {
                if (Program.DoNotDropLanguageIndexes.Contains(i))
                    continue;

                for (int j = 0; j < columns[i].Count; j++)
                {
                    string column = columns[i][j];

                    // if column does not exist do not do anything
                    if (!table.Columns.Contains(column))
                        continue;

                    // RemoveLanguageColumn
                    parmStr = parmStr + "[" + column + "],";
                }
            }

            if (parmStr.EndsWith(","))
            {
                parmStr = parmStr.Remove(parmStr.Length - 1);

                string sql = string.Format(Properties.Resources.sqlDropColumn, this.TableName, parmStr);
                queries.Add(sql);
            }
            return queries;
        }

        /// <summary>
        /// Relies on getColumns having run, since that fills the list; the match is case-sensitive.
        /// </summary>
        internal bool isColumnUnique(string columnName)
        {
            return this.uniqueColumns.Contains(columnName);
        }

        /// <summary>
        /// Primary key columns are kept even when listed as language columns, because the command
        /// builder needs the key to generate updates. Columns Id, Name, Name_en with key Id give
        /// SELECT [Id],[Name] FROM [T].
        /// </summary>
        internal string buildSelectWithoutLanguageColumns(DataTable table)
        {
            StringBuilder builder = new StringBuilder("SELECT ");

            foreach (DataColumn column in table.Columns)
            {
                if (table.PrimaryKey.Contains(column) || !isLanguageDependentColumn(column.ColumnName))
                {
                    builder.Append(String.Format("[{0}],", column.ColumnName));
                }
            }

            builder.Remove(builder.Length - 1, 1);  //Remove the extra comma at the end

            builder.Append(string.Format(" FROM [{0}]",table.TableName));

            return builder.ToString();
        }

        /// <summary>
        /// Membership in any group from 1 up counts; group 0 names are language-independent.
        /// </summary>
        private bool isLanguageDependentColumn(string colName)
        {
            bool bResult = false;

            List<List<string>> columns = this.getColumns();
            for(int i = 1; i < columns.Count; i++)
            {
                if (columns[i].Contains(colName))
                {
                    bResult = true;
                    break;
                }
            }

            return bResult;
        }
    }
}
