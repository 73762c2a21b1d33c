// Stand-in for the steel host's database repository library: diagnoses a database that does not connect.
namespace ASRepository
{
    public static class DatabaseDiagnose
    {
        public static string GetConnectionString(eDatabase database)
        {
            using (var c = DatabaseFactory.CreateDatabase().CreateConnection(database))
                return c.ConnectionString;
        }

        /// <summary>Why a connection with the string does not open; empty when it does.</summary>
        public static string Diagnose(string connectionString)
        {
            try
            {
                using (var c = new Microsoft.Data.Sqlite.SqliteConnection(connectionString))
                    c.Open();
                return "";
            }
            catch (System.Exception e)
            {
                return e.Message;
            }
        }
    }
}
