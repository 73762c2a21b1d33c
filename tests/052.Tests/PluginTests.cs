/*
 * Checks the parts of the collaboration plug-in that work without the cloud connector. The tests
 * cover command discovery by attribute, start-up while collaboration is off, and file presence
 * under both settings of the global switch. They also cover the path helpers for project, database
 * and model paths, the child level of cloud containers, and enum description text.
 */
using System.IO;
using System.Linq;
using ASBim360InteractionPlugin;
using Autodesk.AdvanceSteel.InteropServices;
using SteelHost;
using Xunit;

namespace ASBim360InteractionPlugin.Tests
{
    public class PluginTests
    {
        [Fact]
        public void Host_finds_the_publish_command_by_its_attribute()
        {
            // Exactly one command is found in the plug-in assembly; Single fails on none or on
            // more than one.
            var command = PluginCommand.Find(typeof(Plugin).Assembly).Single();
            Assert.Equal("PublishProject", command.Name);
            Assert.Equal("ASBIM360", command.Group);
            Assert.Equal(typeof(Commands).GetMethod("PublishProject"), command.Method);
        }

        [Fact]
        public void Start_registers_nothing_while_collaboration_is_disabled()
        {
            Assert.True(Globals.CollaborationFunctionalityDisabled);
            ((Autodesk.AdvanceSteel.Runtime.IExtensionApplication)new Plugin()).Initialize();
            Assert.Null(AstFilesFunctionalities.Impl);
        }

        [Theory]
        [InlineData(true, IFileFunctionalities.eFilePresence.kFileNotPresent)]
        [InlineData(false, IFileFunctionalities.eFilePresence.PRESENT_NOT_ON_SERVER)]
        public void File_presence_of_a_local_file_without_the_connector(bool disabled, IFileFunctionalities.eFilePresence expected)
        {
            bool was = Globals.CollaborationFunctionalityDisabled;
            // The switch is a shared static, so it is saved and put back in finally for the tests
            // that follow.
            Globals.CollaborationFunctionalityDisabled = disabled;
            try
            {
                // The same local path reads as not present while collaboration is off, and as
                // present but not on the server while it is on.
                Assert.Equal(expected, new CloudFileFunctionalities().CheckFilePresence(Path.Combine(Path.GetTempPath(), "model.dwg")));
            }
            finally { Globals.CollaborationFunctionalityDisabled = was; }
        }

        [Fact]
        public void Workspace_check_counts_only_rooted_paths()
        {
            Assert.False(Utils.AreFilesInDCWorkspace(new string[0]));
            Assert.True(Utils.AreFilesInDCWorkspace(new[] { "relative/model.dwg" }));
            Assert.False(Utils.AreFilesInDCWorkspace(new[] { Path.Combine(Path.GetTempPath(), "model.dwg") }));
        }

        [Fact]
        public void Project_paths_derive_from_the_model_path()
        {
            string model = Path.Combine(Path.GetTempPath(), "Hall", "Hall.dwg");
            string project = Path.Combine(Path.GetTempPath(), "Hall", "Hall");
            // The project folder sits beside the model and takes the model's name without its
            // extension: .../Hall/Hall.dwg gives .../Hall/Hall.
            Assert.Equal(project, Utils.GetProjectFolderPathFromModelPath(model));
            Assert.Equal(Path.Combine(project, "Databases", "dbDescs.db"), Utils.GetDbDescsPathFromModelPath(model));
            // The relative model path is resolved from the detail's folder: Hall/Details plus
            // ../Hall.dwg gives Hall/Hall.dwg. An empty detail path gives an empty result.
            Assert.Equal(model, Utils.GetModelPathFromDetail(Path.Combine(Path.GetTempPath(), "Hall", "Details", "D1.dwg"), Path.Combine("..", "Hall.dwg")));
            Assert.Equal("", Utils.GetModelPathFromDetail("", "Hall.dwg"));
        }

        [Fact]
        public void Model_database_files_are_listed_when_they_exist()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "052db")).FullName;
            string model = Path.Combine(dir, "Hall.dwg");
            // Any .mdf left by an earlier run is deleted first so the empty case holds.
            File.Delete(Path.ChangeExtension(model, ".mdf"));
            Assert.Empty(Utils.GetModelDatabaseFilesPaths(model));
            File.WriteAllText(Path.ChangeExtension(model, ".mdf"), "");
            Assert.Equal(new[] { Path.ChangeExtension(model, ".mdf") }, Utils.GetModelDatabaseFilesPaths(model));
        }

        [Theory]
        [InlineData(eBim360ItemType.kAccount, eBim360ItemType.kProject)]
        [InlineData(eBim360ItemType.kProject, eBim360ItemType.kFolder)]
        [InlineData(eBim360ItemType.kFolder, eBim360ItemType.kFolder)]
        [InlineData(eBim360ItemType.kUnknown, eBim360ItemType.kUnknown)]
        public void Cloud_item_children_have_the_next_level(eBim360ItemType level, eBim360ItemType childLevel)
        {
            // Levels step down from account to project to folder; a folder's children are folders
            // again, and unknown stays unknown.
            Assert.Equal(childLevel, new Bim360Container(new Autodesk.DesktopConnector.API.Item { Name = "x" }, level).ChildItemType);
        }

        [Theory]
        [InlineData(DCItemLocalState.NotCached, "Not cached")]
        [InlineData(DCItemLocalState.NonNewFolder, "")]
        public void Local_state_text_is_the_enum_description(DCItemLocalState state, string text)
        {
            // NonNewFolder yields an empty string rather than its member name.
            Assert.Equal(text, Globals.GetEnumDescription(state));
        }
    }
}
