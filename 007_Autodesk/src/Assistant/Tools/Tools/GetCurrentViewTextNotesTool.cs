/*
 * Lists the text notes in the document's active view as a JSON array of id, text and view id under
 * "textNotes". The tool method records whether empty notes are wanted. Execute collects the notes
 * in the active view and drops blank ones unless they were requested. Any failure is returned
 * through HandleError.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Assistant.Tools.Tools
{
    [McpServerToolType]
    public class GetCurrentViewTextNotesTool : ToolBase
    {
        bool m_includeEmpty;

        public override string ToolName => "getCurrentViewTextNotes";

        [McpServerTool(Name = "getCurrentViewTextNotes", ReadOnly = true)]
        [Description("Get all text notes in the currently active view. Perfect for working with text notes you can see and interact with in your current drawing context.")]
        public Dictionary<string, object> GetCurrentViewTextNotes(
            [Description("Include text notes with empty content")]
            bool includeEmpty = false)
        {
            m_includeEmpty = includeEmpty;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                View activeView = doc.ActiveView;

                // Passing the view id scopes the collector to that view's elements rather than the
                // whole document.
                FilteredElementCollector collector = new FilteredElementCollector(doc, activeView.Id)
                    .OfClass(typeof(TextNote));

                JArray textNotes = new JArray();
                foreach (Element element in collector)
                {
                    if (element is TextNote tn)
                    {
                        string text = tn.Text ?? string.Empty;
                        // A null Text becomes "" and whitespace-only text counts as empty, so both
                        // are skipped when m_includeEmpty is false.
                        if (m_includeEmpty || !string.IsNullOrWhiteSpace(text))
                        {
                            // Every entry's ViewId is the active view's id, not a value read from
                            // the note itself.
                            textNotes.Add(new JObject
                            {
                                { "Id", tn.Id.Value },
                                { "Text", text },
                                { "ViewId", activeView.Id.Value }
                            });
                        }
                    }
                }

                return new Dictionary<string, object>
                {
                    { "textNotes", JsonConvert.SerializeObject(textNotes) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
