/*
 * Checks DatabaseTranslator in two ways. Its DLL is run as a separate dotnet process with a bad
 * language index. The SQL text built by TranslationInfo and DatabaseUtilities is compared with the
 * expected statements. Info builds a TranslationInfo from a one-row INFO table that describes a
 * table's neutral and per-language column groups, and the query tests use it.
 */
using System.Data;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace DatabaseTranslator.Tests
{
    public class TranslatorTests
    {
        [Fact]
        public void MissingLanguageIndexPrintsUsageAndExitsThree()
        {
            string dll = Path.Combine(Path.GetDirectoryName(typeof(TranslatorTests).Assembly.Location), "DatabaseTranslator.dll");
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            psi.ArgumentList.Add(dll);
            psi.ArgumentList.Add(Path.GetTempFileName());
            psi.ArgumentList.Add("/Execute");
            // "x" is not a number, and the message reports it as index '0'.
            psi.ArgumentList.Add("x");
            using (var p = Process.Start(psi))
            {
                // The output is read to its end before WaitForExit, so a full pipe buffer can't
                // block the child process.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(3, p.ExitCode);
                Assert.Contains("Wrong language index argument '0'", output);
                Assert.Contains("usage information", output);
            }
        }

        static TranslationInfo Info(DataTable table)
        {
            var info = new DataTable("INFO");
            info.Columns.Add("Short");
            info.Columns.Add("Long");
            info.Columns.Add("Status");
            // Groups are split by ';': the first holds the neutral columns and each later one a
            // language's columns in the same order; "/UNIQUE" marks Code as unique.
            info.Rows.Add(table.TableName, "Name,Code/UNIQUE;Name_fr,Code_fr;Name_de,Code_de", "LanguageDependent");
            return new TranslationInfo(info.Rows[0]);
        }

        [Fact]
        public void LanguageColumnsAreCopiedOverTheNeutralOnesForAnIndexInRange()
        {
            var info = Info(new DataTable("Profiles"));
            Assert.True(info.IsLanguageDependent);
            // Index 2 selects the third group, Name_de,Code_de, and pairs each with the neutral
            // column at its position; index 3 has no group and gives no queries.
            Assert.Equal(new[] { "UPDATE Profiles SET Name = Name_de", "UPDATE Profiles SET Code = Code_de" },
                info.buildQueriesForUpdateLanguageIndependentColumns(2));
            Assert.Empty(info.buildQueriesForUpdateLanguageIndependentColumns(3));
            Assert.True(info.isColumnUnique("Code"));
            Assert.False(info.isColumnUnique("Name"));
        }

        [Fact]
        public void SelectWithoutLanguageColumnsKeepsNeutralAndKeyColumns()
        {
            var table = new DataTable("Profiles");
            table.Columns.Add("Name");
            table.Columns.Add("Name_fr");
            table.Columns.Add("Code_de");
            table.Columns.Add("Weight");
            table.PrimaryKey = new[] { table.Columns["Code_de"] };
            // Name_fr is dropped as a language column; Code_de stays because it is the primary
            // key; Name and Weight are no language columns.
            Assert.Equal("SELECT [Name],[Code_de],[Weight] FROM [Profiles]", Info(table).buildSelectWithoutLanguageColumns(table));
        }

        [Fact]
        public void DecimalColumnsAreCreatedWithPlacesForTheFraction()
        {
            var table = new DataTable("Rates");
            table.Columns.Add("Rate", typeof(decimal));
            // decimal maps to numeric with precision 18 and scale 6.
            Assert.Equal("CREATE TABLE [Rates] ([Rate] numeric(18, 6) )", DatabaseUtilities.buildCreateTableSQL("Rates", table));
        }
    }
}
