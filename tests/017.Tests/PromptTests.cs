/*
 * Checks how Utils.ReadPrompt picks between the host's GUI text for a prompt id and the caller's
 * fallback. Each test first writes the host text for that id into the GUIStrings table.
 */
using Autodesk.AdvanceSteel.ProjectExplorer;
using Xunit;

namespace ProjectExplorer.Tests
{
    public class PromptTests
    {
        private static void SetGuiText(Strings prompt, string text)
        {
            using var c = DSCODBCCOMLib.HostDatabase.Open();
            using var cmd = c.CreateCommand();
            // INSERT OR REPLACE overwrites an existing row for the id, so reruns and tests that
            // share an id do not fail on a duplicate key.
            cmd.CommandText = "INSERT OR REPLACE INTO GUIStrings (Id, Text) VALUES ($id, $text)";
            // The row key is the enum's integer value, which is the same number the fallback test
            // builds into its text.
            cmd.Parameters.AddWithValue("$id", (int)prompt);
            cmd.Parameters.AddWithValue("$text", text);
            cmd.ExecuteNonQuery();
        }

        [Fact]
        public void ReadPrompt_GivesTheHostTextOfThePromptId()
        {
            SetGuiText(Strings.StringLevel, "Niveau");

            Assert.Equal("Niveau", Utils.ReadPrompt(Strings.StringLevel, "Level"));
        }

        [Fact]
        public void ReadPrompt_FallsBackWhenTheHostTextOnlyNamesTheId()
        {
            // The host text is "missing text " followed by the id's number. This is the form that
            // ReadPrompt must treat as no real text.
            SetGuiText(Strings.StringAltitude, "missing text " + (int)Strings.StringAltitude);

            Assert.Equal("1. Altitude", Utils.ReadPrompt(Strings.StringAltitude, "1. Altitude"));
        }
    }
}
