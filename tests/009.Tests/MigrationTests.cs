/*
 * Tests the migration helpers against real SQLite files made in a temp folder for each test.
 * MakeDb writes a file from SQL. A table is loaded from an old file, the current file is set for a
 * database slot, and the helpers merge or create tables there. Read then checks the result by
 * querying the file directly. Source connections work on copies that DBCleaner deletes in Dispose
 * before the folder goes. Two more tests cover palette XML merging and the HTML log.
 */
using System;
using System.Data;
using System.IO;
using ASRepository;
using Microsoft.Data.Sqlite;
using MigrationCore;
using Xunit;

namespace MigrationCore.Tests
{
    public class MigrationTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, and the GUID gives each one its own folder.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "mig009_" + Guid.NewGuid().ToString("N"));

        public MigrationTests() => Directory.CreateDirectory(m_Folder);

        /// <summary>
        /// The cleaner deletes the copied source databases and is reset before the folder and
        /// everything in it is removed.
        /// </summary>
        public void Dispose()
        {
            DBCleaner.Instance.DeleteDatabases();
            DBCleaner.Instance.Reset();
            Directory.Delete(m_Folder, true);
        }

        private string MakeDb(string name, string sql)
        {
            string path = Path.Combine(m_Folder, name);
            // Pooling=False closes the file when the connection is disposed, so Dispose can delete
            // the folder afterwards.
            using (var c = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
            {
                c.Open();
                using var cmd = c.CreateCommand();
                cmd.CommandText = sql;
                // One ExecuteNonQuery runs every statement in the text, so a CREATE and its
                // INSERTs can go in a single string.
                cmd.ExecuteNonQuery();
            }
            return path;
        }

        private static DataTable Read(string path, string sql)
        {
            using var c = new SqliteConnection("Data Source=" + path + ";Pooling=False");
            c.Open();
            using var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            var t = new DataTable();
            // Load reads every row, keeping the types SQLite returned: REAL comes back as double
            // and INTEGER as long.
            using (var r = cmd.ExecuteReader()) t.Load(r);
            return t;
        }

        [Fact]
        public void MergeTable_CopiesNewRowsAndUpdatesChangedOnesBetweenTwoFiles()
        {
            // The column name Grade Value contains a space, so the merge has to quote column names
            // to handle this table.
            string old = MakeDb("old.sqlite", "CREATE TABLE Bolts (Id INTEGER PRIMARY KEY, Name TEXT, [Grade Value] REAL);" +
                "INSERT INTO Bolts VALUES (1, 'M12', 8.8), (2, 'M16', 10.9), (3, 'M20', 8.8);");
            // The current file shares only row 1, with grade 4.6 where the old file has 8.8.
            string current = MakeDb("current.sqlite", "CREATE TABLE Bolts (Id INTEGER PRIMARY KEY, Name TEXT, [Grade Value] REAL);" +
                "INSERT INTO Bolts VALUES (1, 'M12', 4.6);");
            // Sets the Gratings slot to the current file; GetConnection for that slot then reaches
            // it.
            DatabaseFactory.CreateDatabase().SetConnection(eDatabase.Gratings, new DbFile(current));

            var source = DatabaseHandler.LoadTable(DatabaseHandler.GetSourceConnection(old), "Bolts");
            var log = DatabaseHandler.MergeTable(DatabaseHandler.GetConnection(eDatabase.Gratings), "Bolts", source, true);

            Assert.True(log.Success, log.Message);
            Assert.True(log.ShouldLog);
            // Row 1 is updated and rows 2 and 3 are added, giving three rows, the third named M20.
            var rows = Read(current, "SELECT Id, Name, [Grade Value] FROM Bolts ORDER BY Id");
            Assert.Equal(3, rows.Rows.Count);
            // Column 2 is Grade Value; row 1 now holds 8.8 from the old file instead of 4.6.
            Assert.Equal(8.8, rows.Rows[0][2]);
            Assert.Equal("M20", rows.Rows[2][1]);
        }

        [Fact]
        public void CreateTable_MakesAMissingTableThatTheMergeThenFills()
        {
            // The key is composite, Code and Part together, so rows A-1 and A-2 are distinct.
            string old = MakeDb("old.sqlite", "CREATE TABLE UserSection (Code TEXT, Part INTEGER, Height REAL, PRIMARY KEY (Code, Part));" +
                "INSERT INTO UserSection VALUES ('A', 1, 100), ('A', 2, 120);");
            // The current file has no UserSection table, only an unrelated one.
            string current = MakeDb("current.sqlite", "CREATE TABLE Other (Id INTEGER PRIMARY KEY);");
            DatabaseFactory.CreateDatabase().SetConnection(eDatabase.Profiles, new DbFile(current));
            var source = DatabaseHandler.LoadTable(DatabaseHandler.GetSourceConnection(old), "UserSection");

            Assert.False(DatabaseHandler.DoesTableExist(eDatabase.Profiles, "UserSection"));
            // Builds the table in the current file from the loaded source, and the merge below
            // then fills it.
            DatabaseHandler.CreateTable(source, DatabaseHandler.GetConnection(eDatabase.Profiles), eDatabase.Profiles);
            var log = DatabaseHandler.MergeTable(DatabaseHandler.GetConnection(eDatabase.Profiles), "UserSection", source, false);

            Assert.True(log.Success, log.Message);
            Assert.Equal(2, Read(current, "SELECT * FROM UserSection").Rows.Count);
        }

        [Fact]
        public void MergeTable_RefusesTablesWhoseKeysCannotBeMatched()
        {
            // The key columns differ, A in the old file and C in the current one, so no row can be
            // matched by key.
            string old = MakeDb("old.sqlite", "CREATE TABLE T (A INTEGER PRIMARY KEY, B TEXT); INSERT INTO T VALUES (1, 'x');");
            string current = MakeDb("current.sqlite", "CREATE TABLE T (C INTEGER PRIMARY KEY, B TEXT); INSERT INTO T VALUES (5, 'y');");
            DatabaseFactory.CreateDatabase().SetConnection(eDatabase.Rules, new DbFile(current));
            var source = DatabaseHandler.LoadTable(DatabaseHandler.GetSourceConnection(old), "T");

            var log = DatabaseHandler.MergeTable(DatabaseHandler.GetConnection(eDatabase.Rules), "T", source, true);

            Assert.False(log.Success);
            // The current table still holds its one row, so the refused merge wrote nothing.
            Assert.Single(Read(current, "SELECT * FROM T").Rows);
        }

        [Fact]
        public void GetSourceConnection_WorksOnACopyThatTheCleanerDeletes()
        {
            string old = MakeDb("old.sqlite", "CREATE TABLE T (A INTEGER PRIMARY KEY);");
            var connection = DatabaseHandler.GetSourceConnection(old);
            // DataSource is the path of the file the connection opens, here the copy.
            string copy = new SqliteConnectionStringBuilder(connection.ConnectionString).DataSource;

            Assert.NotEqual(old, copy);
            Assert.True(File.Exists(copy));
            DBCleaner.Instance.DeleteDatabases();
            // Deleting the copies leaves the original old file in place.
            Assert.False(File.Exists(copy));
            Assert.True(File.Exists(old));
        }

        /// <summary>
        /// A palette with one group whose Categories element holds the given XML, plus an empty
        /// top-level Categories element.
        /// </summary>
        private static System.Xml.XmlDocument Palette(string categories)
        {
            var xml = new System.Xml.XmlDocument();
            xml.LoadXml("<PaletteData><Groups><PaletteGroup><Id>1</Id><Categories>" + categories + "</Categories></PaletteGroup></Groups><Categories /></PaletteData>");
            return xml;
        }

        /// <summary>
        /// One category holding one item, whose command also names its image file.
        /// </summary>
        private static string Category(string name, string command) =>
            "<PaletteCategory><Name>" + name + "</Name><Items><PaletteItem><Command>" + command + "</Command><Images><string>" + command + ".png</string></Images></PaletteItem></Items></PaletteCategory>";

        [Fact]
        public void MigratePaletteXml_AddsTheNewVersionsCategoryToTheUsersPalette()
        {
            var user = Palette(Category("Beams", "_AstM4Beam"));
            var newVersion = Palette(Category("Beams", "_AstM4Beam") + Category("Plates", "_AstM4Plate"));

            // The document is passed by ref, so the method can hand back a different one, which is
            // why the assertions read user after the call.
            FileManager.MigratePaletteXml(ref user, newVersion);

            var names = new System.Collections.Generic.List<string>();
            foreach (System.Xml.XmlNode node in user.SelectNodes("//PaletteCategory/Name")) names.Add(node.InnerText);
            // Beams is kept once and not duplicated, and Plates from the new version follows it.
            Assert.Equal(new[] { "Beams", "Plates" }, names);
            // Two items in all: the user's beam and the added plate.
            Assert.Equal(2, user.SelectNodes("//PaletteItem").Count);
        }

        [Fact]
        public void BuildLogFile_MarksFailedItemsAndLeavesOutUnloggedOnes()
        {
            string path = Path.Combine(m_Folder, "log.html");
            var logs = new System.Collections.Generic.List<LogItem>
            {
                new LogItem { MessageType = LogItemType.Title, Message = "Profiles" },
                new LogItem { Message = "skipped", ShouldLog = false },
                new LogItem { Message = "broken", Success = false },
            };

            Assert.True(LogManager.BuildLogFile(logs, path, "Run"));
            string html = File.ReadAllText(path);
            // A Title item becomes an h2 heading with a space on each side of the text.
            Assert.Contains("<h2> Profiles </h2>", html);
            // A failed item becomes a label with class error.
            Assert.Contains("<label class=\"error\"> broken </label>", html);
            // An item with ShouldLog false is left out of the file.
            Assert.DoesNotContain("skipped", html);
        }
    }
}
