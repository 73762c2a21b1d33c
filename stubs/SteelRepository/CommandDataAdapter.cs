// Stand-in for the steel host's database repository library: a data adapter that fills from its select command.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace ASRepository
{
    public class CommandDataAdapter : DbDataAdapter
    {
        /// <summary>Raised before each row is written, so a command builder can supply the command.</summary>
        public event System.Action<RowUpdatingEventArgs> RowUpdating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value) => RowUpdating?.Invoke(value);

        /// <summary>SQLite reports key columns as nullable, so the base makes them a unique constraint; here they become the primary key.</summary>
        protected override DataTable FillSchema(DataTable dataTable, SchemaType schemaType, IDbCommand command, CommandBehavior behavior)
        {
            var result = base.FillSchema(dataTable, schemaType, command, behavior);
            if (dataTable.PrimaryKey.Length > 0)
                return result;
            bool wasClosed = command.Connection.State == ConnectionState.Closed;
            if (wasClosed)
                command.Connection.Open();
            var keys = new List<DataColumn>();
            try
            {
                using (var reader = command.ExecuteReader(CommandBehavior.KeyInfo | CommandBehavior.SchemaOnly))
                    foreach (DataRow row in reader.GetSchemaTable().Rows)
                        if (row["IsKey"] is true && dataTable.Columns.Contains((string)row["ColumnName"]))
                            keys.Add(dataTable.Columns[(string)row["ColumnName"]]);
            }
            finally
            {
                if (wasClosed)
                    command.Connection.Close();
            }
            if (keys.Count > 0)
                dataTable.PrimaryKey = keys.ToArray();
            return result;
        }
    }
}
