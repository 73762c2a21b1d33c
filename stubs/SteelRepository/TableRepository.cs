// Stand-in for the steel host's database repository library: reads rows of the table named after T into T's properties (by column name).
using System;
using System.Data.Common;
using System.Reflection;

namespace ASRepository
{
    internal sealed class TableRepository<T> : IRepository<T> where T : class, new()
    {
        private readonly eDatabase m_database;

        public TableRepository(eDatabase database)
        {
            m_database = database;
        }

        public T Select(Criteria.ISingleSelectCriteria<T> criterion)
        {
            string table = typeof(T).Name;
            if (!DatabaseAccess.DoesTableExists(m_database, table))
                return null;
            using (DbConnection connection = DatabaseFactory.CreateDatabase().CreateConnection(m_database))
            {
                connection.Open();
                using (DbCommand cmd = connection.CreateCommand())
                {
                    var where = new System.Collections.Generic.List<string>();
                    for (int i = 0; i < criterion.Columns.Length; i++)
                    {
                        if (typeof(T).GetProperty(criterion.Columns[i]) == null)
                            return null;
                        where.Add("[" + criterion.Columns[i] + "] = @p" + i);
                        DbParameter p = cmd.CreateParameter();
                        p.ParameterName = "@p" + i;
                        p.Value = criterion.Values[i] ?? DBNull.Value;
                        cmd.Parameters.Add(p);
                    }
                    cmd.CommandText = "SELECT * FROM [" + table + "]" + (where.Count > 0 ? " WHERE " + string.Join(" AND ", where) : "") + " LIMIT 1";
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        if (!reader.Read())
                            return null;
                        var row = new T();
                        for (int c = 0; c < reader.FieldCount; c++)
                        {
                            PropertyInfo property = typeof(T).GetProperty(reader.GetName(c), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                            if (property == null || !property.CanWrite || reader.IsDBNull(c))
                                continue;
                            Type target = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                            property.SetValue(row, Convert.ChangeType(reader.GetValue(c), target, System.Globalization.CultureInfo.InvariantCulture));
                        }
                        return row;
                    }
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
