// Stand-in for the steel host's database repository library: questions about a database's tables.
namespace ASRepository
{
    public static class DatabaseAccess
    {
        public static bool DoesTableExists(eDatabase database, string tableName)
        {
            using (var connection = DatabaseFactory.CreateDatabase().CreateConnection(database))
            {
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name COLLATE NOCASE";
                    var p = cmd.CreateParameter();
                    p.ParameterName = "@name";
                    p.Value = tableName;
                    cmd.Parameters.Add(p);
                    return System.Convert.ToInt64(cmd.ExecuteScalar()) > 0;
                }
            }
        }
    }
}
