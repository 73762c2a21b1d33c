/*
 * Tests the converter that writes a DataSet out as a database. DbFactory takes a target path and a
 * DataSet, and convert() writes the tables. The tests read the SQLite output back with
 * System.Data.SQLite and check the CREATE TABLE text built by SQLiteConverter. They also check
 * that DbFactory renames a system database name for .mdf output but not for .sqlite output.
 */
using System.Data;
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace MdbConverter.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// Id is non-null and the primary key, and Name has MaxLength 50. The create-table test
        /// expects these as INT NOT NULL UNIQUE, TEXT(50) and PRIMARY KEY([Id]).
        /// </summary>
        static DataSet SampleDataset()
        {
            var ds = new DataSet("Sample");
            var table = ds.Tables.Add("Bolts");
            var id = table.Columns.Add("Id", typeof(int));
            id.AllowDBNull = false;
            table.Columns.Add("Name", typeof(string)).MaxLength = 50;
            table.Columns.Add("Diameter", typeof(double));
            table.PrimaryKey = new[] { id };
            table.Rows.Add(1, "M12", 12.0);
            table.Rows.Add(2, "M16", 16.0);
            // AcceptChanges marks the added rows as unchanged before conversion.
            table.AcceptChanges();
            return ds;
        }

        [Fact]
        public void SqliteOutputHoldsTheTablesAndRows()
        {
            // A random temp file name keeps runs from sharing an output file.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sqlite");
            DbFactory.Get(path, SampleDataset()).convert();

            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                // ORDER BY Id fixes the order in which M12 and M16 are read back.
                var cmd = new SQLiteCommand("SELECT Name FROM [Bolts] ORDER BY Id", conn);
                using (var reader = cmd.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal("M12", reader.GetString(0));
                    Assert.True(reader.Read());
                    Assert.Equal("M16", reader.GetString(0));
                    Assert.False(reader.Read());
                }
            }
        }

        [Fact]
        public void SqliteOutputKeepsATableWithABinaryColumn()
        {
            var ds = new DataSet("Sample");
            var table = ds.Tables.Add("Blobs");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Data", typeof(byte[]));
            table.Rows.Add(1, new byte[] { 1, 2, 3 });
            table.AcceptChanges();
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sqlite");
            DbFactory.Get(path, ds).convert();

            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                // SQLite returns COUNT(*) as a long, hence 1L rather than 1.
                Assert.Equal(1L, new SQLiteCommand("SELECT COUNT(*) FROM [Blobs]", conn).ExecuteScalar());
            }
        }

        [Fact]
        public void CreateTableSqlCarriesTypesNullabilityAndKey()
        {
            // Only the SQL text is built here; convert() is not called.
            var converter = new SQLiteConverter("unused.sqlite", SampleDataset());
            Assert.Equal("CREATE TABLE [Bolts] ([Id] INT NOT NULL UNIQUE,[Name] TEXT(50) ,[Diameter] DOUBLE ,PRIMARY KEY([Id]))",
                converter.buildCreateTableSql(SampleDataset().Tables["Bolts"]));
        }

        [Fact]
        public void SystemDatabaseNamesAreRenamedForSqlServerOutputOnly()
        {
            var ds = new DataSet("master");
            // DbFactory.Get changes the passed DataSet's name: .sqlite leaves "master", and .mdf
            // turns it into "master_AS_database".
            DbFactory.Get("x.sqlite", ds);
            Assert.Equal("master", ds.DataSetName);
            DbFactory.Get("x.mdf", ds);
            Assert.Equal("master_AS_database", ds.DataSetName);
        }
    }
}
