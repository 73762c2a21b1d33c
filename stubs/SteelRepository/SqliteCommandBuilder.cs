// Stand-in for the steel host's database repository library: the command builder over SQLite (the SQLite provider has none): writes a table's INSERT, UPDATE and DELETE from its select.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace ASRepository
{
    public class SqliteCommandBuilder : DbCommandBuilder
    {
        /// <summary>The base sets every parameter's size to 0, which SQLite takes as "bind nothing"; its columns have no size, so the whole value is bound.</summary>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            parameter.Size = -1;
        }

        protected override string GetParameterName(int parameterOrdinal) => "@p" + parameterOrdinal;

        protected override string GetParameterName(string parameterName) => "@" + parameterName;

        protected override string GetParameterPlaceholder(int parameterOrdinal) => "@p" + parameterOrdinal;

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            if (adapter is CommandDataAdapter a)
                a.RowUpdating += RowUpdatingHandler;
        }

        /// <summary>The SQLite provider's parameters drop their row version, so a WHERE clause would compare a changed row's new values; these keep it.</summary>
        protected override DbCommand InitializeCommand(DbCommand command) =>
            base.InitializeCommand(command ?? new VersionedCommand { Connection = (SqliteConnection)DataAdapter.SelectCommand.Connection });

        private class VersionedCommand : SqliteCommand
        {
            protected override DbParameter CreateDbParameter() => new VersionedParameter();
        }

        private class VersionedParameter : SqliteParameter
        {
            public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        }
    }
}
