/*
 * Lists the views shown on a sheet by walking its viewports and returns them as a single JSON
 * string. Execute reads the sheet id stored by GetAllPlacedViewsForASheet and resolves each
 * viewport id the sheet reports. For each viewport, it looks up the view that the viewport shows.
 * No transaction is opened.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Autodesk.Assistant.Tools;

namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GetAllPlacedViewsForASheetTool : ToolBase
    {
        private long m_sheetId;

        public override string ToolName => "getAllPlacedViewsForASheet";

        [McpServerTool(Name = "getAllPlacedViewsForASheet", 
            Title = "Get All Placed Views for a Sheet", 
            ReadOnly = true)]
        [Description("Get all views that are placed on a Revit sheet.")]
        public Dictionary<string, object> GetAllPlacedViewsForASheet(
            [Description("The sheet id")] long sheetId)
        {
            m_sheetId = sheetId;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;
                var sheet = doc.GetElement(new ElementId(m_sheetId)) as ViewSheet;
                // A missing id or an element that is not a sheet ends here, and the message
                // includes the requested id.
                if (sheet == null)
                {
                    throw new Exception($"Invalid sheet id: {m_sheetId}");
                }
                // When the sheet has no viewports, this stays empty and is returned as the string
                // '[]' rather than as an error.
                var viewsJson = new JArray();
                var viewportIds = sheet.GetAllViewports();
                foreach (var vpId in viewportIds)
                {
                    var viewport = doc.GetElement(vpId) as Autodesk.Revit.DB.Viewport;
                    // Ids that do not resolve to a Viewport are skipped without any entry.
                    if (viewport != null)
                    {
                        // If the viewport's view cannot be resolved, the entry is still added,
                        // with an empty ViewName and ViewType.
                        var view = doc.GetElement(viewport.ViewId) as Autodesk.Revit.DB.View;
                        // Each entry is a JSON object with four properties: ViewportId, ViewId, ViewName and ViewType.
                        var viewInfo = new JObject
                        {
                            { "ViewportId", viewport.Id.Value },
                            { "ViewId", viewport.ViewId.Value },
                            { "ViewName", view != null ? view.Name : string.Empty },
                            { "ViewType", view != null ? view.ViewType.ToString() : string.Empty }
                        };
                        viewsJson.Add(viewInfo);
                    }
                }
                // The array is serialized to a string, so callers must parse placedViews as JSON.
                // The ids inside it are raw long values.
                var result = new Dictionary<string, object>
                {
                    { "placedViews", JsonConvert.SerializeObject(viewsJson) }
                };
                return result;
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
