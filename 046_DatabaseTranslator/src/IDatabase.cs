/*
 * Engine contract that DatabaseUtilities resolves by name: ADO.NET object factories, type mapping
 * for CREATE TABLE, and detaching the database file.
 */
using System.Data.Common;

namespace DatabaseTranslator
{
    interface IDatabase
    {
        DbConnection CreateConnection(string dbPath);

        DbCommand CreateCommand();

        DbDataAdapter CreateDataAdapter();

        DbCommandBuilder CreateCommandBuilder();

        string GetSqlType(string dataType, int maxLen = 0);

        void DetachDatabase(string dbPath);
    }
}
