/*
 * Runs the converter's program as a separate dotnet process on a copy of a sample .mdb, then
 * checks the SQLite file written next to it. The process finds the mdbtools driver through a
 * private ODBC configuration in a temporary directory, named by ODBCSYSINI. With /skipObsolete,
 * the output is expected to hold only the Bolts and Profiles tables. Bolts' three rows are then
 * checked by column position.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace MdbConverter.Tests
{
    public class MdbJobTests
    {
        [Fact]
        public void MdbConvertsToSqliteWithoutObsoleteTables()
        {
            // A fresh random directory holds the copied .mdb, the ini files and the sample.sqlite
            // output.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string mdb = Path.Combine(dir, "sample.mdb");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "sample.mdb"), mdb);
            // The mdbtools driver leaves SQLMoreResults out of its SQLGetFunctions answer, so the
            // driver manager is told to use the functions the library exports instead.
            File.WriteAllText(Path.Combine(dir, "odbcinst.ini"),
                "[Microsoft Access Driver (*.mdb)]\nDriver=libmdbodbc.so\nDisableGetFunctions=1\n");
            // An empty odbc.ini beside odbcinst.ini gives the driver manager a data-source file
            // with no entries.
            File.WriteAllText(Path.Combine(dir, "odbc.ini"), "");

            // The converter assembly is run through dotnet. Both paths are quoted so spaces in
            // them survive as single arguments.
            var psi = new ProcessStartInfo("dotnet", "\"" + typeof(DbFactory).Assembly.Location + "\" \"" + mdb + "\" /skipObsolete")
                { RedirectStandardOutput = true, UseShellExecute = false };
            // Setting the child's environment needs UseShellExecute false, which is also required
            // to redirect its output.
            psi.Environment["ODBCSYSINI"] = dir;
            using (var p = Process.Start(psi))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot block the
                // child. It is then shown if the exit code is not 0.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, output);
            }

            using (var conn = new SQLiteConnection("Data Source=" + Path.Combine(dir, "sample.sqlite")))
            {
                conn.Open();
                var tables = new List<string>();
                using (var reader = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type='table' ORDER BY name", conn).ExecuteReader())
                    while (reader.Read()) tables.Add(reader.GetString(0));
                Assert.Equal(new[] { "Bolts", "Profiles" }, tables);

                // Columns are read by position: the driver reports no column names to this provider.
                using (var reader = new SQLiteCommand("SELECT * FROM [Bolts] ORDER BY 1", conn).ExecuteReader())
                {
                    // Expected rows in Id order: (1, M12, 12.0), (2, M16, 16.0), (3, M20, 20.5).
                    foreach (var (id, name, diameter) in new[] { (1, "M12", 12.0), (2, "M16", 16.0), (3, "M20", 20.5) })
                    {
                        Assert.True(reader.Read());
                        Assert.Equal(id, reader.GetInt32(0));
                        Assert.Equal(name, reader.GetString(1));
                        Assert.Equal(diameter, reader.GetDouble(2));
                    }
                    // Exactly three rows in Bolts.
                    Assert.False(reader.Read());
                }
            }
        }
    }
}
