/*
 * Lists text notes as a JSON array of id, text and owner view id, either across the whole document
 * or limited to one view chosen by name. The tool method stores the empty-text flag and the view
 * name in fields. Execute resolves the name to a view first and picks the collector's scope from
 * that. It then filters the notes by content and serialises the result into the "textNotes"
 * string.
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
    public class GetAllTextNotesTool : ToolBase
    {
        bool m_includeEmpty;
        string m_viewFilter = string.Empty;

        public override string ToolName => "getAllTextNotes";

        [McpServerTool(Name = "getAllTextNotes", ReadOnly = true)]
        [Description("Get comprehensive inventory of all text notes in the project. Returns detailed information including content, formatting, location, and view assignments. Essential for project-wide text auditing.")]
        public Dictionary<string, object> GetAllTextNotes(
            [Description("Include text notes with empty content (useful for finding incomplete annotations)")]
            bool includeEmpty = false,
            [Description("Optional view name to filter results (leave empty for all views)")]
            string viewFilter = "")
        {
            m_includeEmpty = includeEmpty;
            m_viewFilter = viewFilter ?? string.Empty;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                IList<Element>? views = null;
                View? targetView = null;
                // A blank or whitespace view name means no filter. Otherwise the first view whose
                // name matches ignoring case is used, and no match throws, which the outer catch
                // turns into a HandleError result.
                if (!string.IsNullOrWhiteSpace(m_viewFilter))
                {
                    views = new FilteredElementCollector(doc).OfClass(typeof(View)).WhereElementIsNotElementType().ToElements();
                    foreach (Element element in views)
                    {
                        if (element is View view && view.Name.Equals(m_viewFilter, StringComparison.OrdinalIgnoreCase))
                        {
                            targetView = view;
                            break;
                        }
                    }
                    if (targetView == null)
                    {
                        throw new Exception($"View '{m_viewFilter}' not found");
                    }
                }

                FilteredElementCollector collector = new FilteredElementCollector(doc).OfClass(typeof(TextNote));
                if (targetView != null)
                {
                    // When a view was found, the document-wide collector is replaced by one scoped
                    // to that view's id.
                    collector = new FilteredElementCollector(doc, targetView.Id).OfClass(typeof(TextNote));
                }

                JArray textNotes = new JArray();
                foreach (Element element in collector)
                {
                    if (element is TextNote tn)
                    {
                        // A null Text is treated as an empty string, so the emptiness check and
                        // the JSON both see "".
                        string text = tn.Text ?? string.Empty;
                        // Whitespace-only text counts as empty, so a note reading "  " is skipped
                        // unless includeEmpty is true.
                        if (m_includeEmpty || !string.IsNullOrWhiteSpace(text))
                        {
                            // ViewId falls back to 0 when OwnerViewId is null.
                            textNotes.Add(new JObject
                            {
                                { "Id", tn.Id.Value },
                                { "Text", text },
                                { "ViewId", tn.OwnerViewId != null ? tn.OwnerViewId.Value : 0 }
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
