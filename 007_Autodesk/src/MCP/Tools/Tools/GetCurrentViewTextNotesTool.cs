/*
 * Lists the text notes visible in the active view of the active document as a JSON array of Id,
 * text and view Id. GetCurrentViewTextNotes stores includeEmpty in a field for Execute to read and
 * then calls ProcessRequest. Execute scopes the collector to the active view and skips blank notes
 * unless requested. It returns the serialized array under textNotes.
 */
using System.Collections.Generic;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class GetCurrentViewTextNotesTool : ToolBase
    {
        private bool includeEmpty = false;

        public override string ToolName => "get_current_view_text_notes";

        [McpServerTool(Name = "get_current_view_text_notes", ReadOnly = true)]
        [Description("Get all text notes in the currently active view. Perfect for working with text notes you can see and interact with in your current drawing context.")]
        public Dictionary<string, object> GetCurrentViewTextNotes(
            [Description("Include text notes with empty content")]
            bool includeEmpty = false)
        {
            // Execute takes only the application, so the flag is kept in a field and set before
            // ProcessRequest is called.
            this.includeEmpty = includeEmpty;
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            // The active view is read when Execute runs, so the results follow whichever view is
            // open at that moment.
            View activeView = doc.ActiveView;

            var collector = new FilteredElementCollector(doc, activeView.Id)
                .OfClass(typeof(Autodesk.Revit.DB.TextNote));

            var resultArray = new JArray();

            foreach (Element elem in collector)
            {
                if (elem is Autodesk.Revit.DB.TextNote textNote)
                {
                    // Null text counts as empty, and text that is only whitespace is skipped as
                    // well when includeEmpty is false.
                    string content = textNote.Text ?? string.Empty;

                    // Skip empty content unless explicitly requested
                    if (!includeEmpty && string.IsNullOrWhiteSpace(content))
                    {
                        continue;
                    }

                    // Every entry carries the active view's Id under the key "View Id", which
                    // contains a space, rather than each note's own owner view.
                    var noteObject = new JObject
                    {
                        { "Id", textNote.Id.Value },
                        { "Text", content },
                        { "View Id", activeView.Id.Value }
                    };

                    resultArray.Add(noteObject);
                }
            }

            return new Dictionary<string, object>
            {
                { "textNotes", JsonConvert.SerializeObject(resultArray) }
            };
        }
    }
}
