/*
 * Finds automation graphs saved as .dyn files under a settable scripts folder and carries one
 * chosen path into a graph run. The static lookup returns the first file whose root Uuid matches
 * the script id and which holds a node with the selection node's id. A path it finds can then be
 * given to the constructor, whose GetScriptPath hands it back unchanged.
 */
using System.Text.Json;
using Autodesk.AnalyticalAutomationTools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.AnalyticalAutomationTools
{
    /// <summary>A graph installed as a file in the scripts folder.</summary>
    internal class PathDynamoScriptInput : DynamoScriptInput
    {
        private readonly string _scriptPath;

        public PathDynamoScriptInput(string scriptPath, List<ElementId> selectedElements, Guid selectionNodeId, Dictionary<DynamoNodeType, object> nodesValues)
            : base(selectedElements, selectionNodeId, nodesValues)
        {
            _scriptPath = scriptPath;
        }

        /// <summary>The folder searched for the graphs (a setting; the player's scripts folder by default).</summary>
        public static string ScriptsFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Scripts");

        public override string GetScriptPath() => _scriptPath;

        /// <summary>
        /// The graph file in the scripts folder whose id is scriptId and that has the selection
        /// node; an empty string when there is none.
        /// </summary>
        public static string GetScriptPath(UIApplication uiApplication, Guid scriptId, Guid selectionNodeId)
        {
            // A missing folder gives the same empty result as a folder with no match.
            if (!Directory.Exists(ScriptsFolder))
                return string.Empty;
            // Subfolders are searched too, and the first matching file in enumeration order wins.
            foreach (var file in Directory.EnumerateFiles(ScriptsFolder, "*.dyn", SearchOption.AllDirectories))
            {
                // Malformed or unreadable files are skipped, including bad JSON, I/O errors,
                // missing Nodes or Id properties and non-string values, while any other exception
                // type still propagates.
                try
                {
                    using var document = JsonDocument.Parse(File.ReadAllText(file));
                    var root = document.RootElement;
                    if (!root.TryGetProperty("Uuid", out var uuid) || !Guid.TryParse(uuid.GetString(), out var id) || id != scriptId)
                        continue;
                    // A file with the right Uuid but no node with the selection node's id is
                    // passed over, and the search goes on.
                    if (root.GetProperty("Nodes").EnumerateArray().Any(n => Guid.TryParse(n.GetProperty("Id").GetString(), out var nodeId) && nodeId == selectionNodeId))
                        return file;
                }
                catch (Exception e) when (e is JsonException || e is IOException || e is KeyNotFoundException || e is InvalidOperationException)
                {
                }
            }
            return string.Empty;
        }

        public static void ShowNoElementSelectedDialog()
        {
            ShowDialog("TaskDialog_AnalyticalAutomationTools_NoElementSelected", Resources.NoElementSelected);
        }

        public static void ShowScriptNotFoundDialog()
        {
            ShowDialog("TaskDialog_AnalyticalAutomationTools_ScriptNotFound", Resources.ScriptNotFound);
        }

        private static void ShowDialog(string id, string instruction)
        {
            // TitleAutoPrefix false keeps the title exactly as given, and Close is the only
            // button.
            var taskDialog = new TaskDialog(Resources.R149)
            {
                Id = id,
                MainInstruction = instruction,
                CommonButtons = TaskDialogCommonButtons.Close,
                TitleAutoPrefix = false
            };
            taskDialog.Show();
        }
    }
}
