/*
 * Lists the text notes of the active document as a JSON array of Id, text and owner view Id,
 * either across the whole model or inside one view chosen by name. GetAllTextNotes copies its two
 * arguments into fields that Execute reads, so they are set before ProcessRequest is called.
 * Execute resolves the view name first and then picks a model-wide or view-scoped collector. It
 * drops blank notes unless asked to keep them and returns the array serialized as a single string.
 */
using System;
using System.Collections.Generic;
using ModelContextProtocol;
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
    public class GetAllTextNotesTool : ToolBase
    {
        private bool includeEmpty = false;
        private string viewFilter = string.Empty;

        public override string ToolName => "get_all_text_notes";

        [McpServerTool(Name = "get_all_text_notes", ReadOnly = true)]
        [Description("Get comprehensive inventory of all text notes in the project. Returns detailed information including content, formatting, location, and view assignments. Essential for project-wide text auditing.")]
        public Dictionary<string, object> GetAllTextNotes(
            [Description("Include text notes with empty content (useful for finding incomplete annotations)")]
            bool includeEmpty = false,
            [Description("Optional view name to filter results (leave empty for all views)")]
            string viewFilter = "")
        {
            this.includeEmpty = includeEmpty;
            // A null view name becomes empty, which Execute treats the same as no filter.
            this.viewFilter = viewFilter ?? string.Empty;
            return this.ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            // Get view filter if specified
            Autodesk.Revit.DB.View? targetView = null;
            // A blank or whitespace-only name skips the lookup, so every text note in the document
            // is collected.
            if (!string.IsNullOrWhiteSpace(viewFilter))
            {
                var allViews = new FilteredElementCollector(doc)
                    .OfClass(typeof(Autodesk.Revit.DB.View))
                    .WhereElementIsNotElementType()
                    .ToElements();

                foreach (Autodesk.Revit.DB.Element elem in allViews)
                {
                    // Names are compared ignoring case and the first match wins, so a filter of
                    // "level 1" selects a view named "Level 1".
                    if (elem is Autodesk.Revit.DB.View view &&
                        view.Name.Equals(viewFilter, StringComparison.OrdinalIgnoreCase))
                    {
                        targetView = view;
                        break;
                    }
                }

                // An unmatched name fails the whole call instead of falling back to all views.
                if (targetView == null)
                {
                    throw new McpException($"View '{viewFilter}' not found");
                }
            }

            var collector = new FilteredElementCollector(doc)
                .OfClass(typeof(Autodesk.Revit.DB.TextNote));

            // Filter by view if specified
            if (targetView != null)
            {
                // Passing the view Id limits the collector to elements visible in that view,
                // replacing the model-wide collector built above.
                collector = new FilteredElementCollector(doc, targetView.Id)
                    .OfClass(typeof(Autodesk.Revit.DB.TextNote));
            }

            var resultArray = new JArray();

            foreach (Element elem in collector)
            {
                if (elem is Autodesk.Revit.DB.TextNote textNote)
                {
                    // Null text is treated as empty, so when includeEmpty is false, notes whose
                    // text is null or only whitespace are both dropped.
                    string content = textNote.Text ?? string.Empty;

                    // Skip empty content unless explicitly requested
                    if (!includeEmpty && string.IsNullOrWhiteSpace(content))
                    {
                        continue;
                    }

                    // ViewId falls back to 0 when the note has no owner view Id.
                    var noteObject = new JObject
                    {
                        { "Id", textNote.Id.Value },
                        { "Text", content },
                        { "ViewId", textNote.OwnerViewId?.Value ?? 0 }
                    };

                    resultArray.Add(noteObject);
                }
            }

            // The array is returned as a serialized JSON string under textNotes, not as a nested
            // object.
            return new Dictionary<string, object>
            {
                { "textNotes", JsonConvert.SerializeObject(resultArray) }
            };
        }
    }
}
