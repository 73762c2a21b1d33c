/*
 * Reports each viewport on a sheet with its own id, the id of the view it shows and its centre on
 * the sheet, all as one JSON string. Execute reads the sheet id stored by
 * GetAllViewPortsForASheet. It builds the list from the sheet's viewport ids without opening a
 * transaction.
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
    public class GetAllViewPortsForASheetTool : ToolBase
    {
        private long m_sheetId;

        public override string ToolName => "getAllViewPortsForASheet";

        [McpServerTool(Name = "getAllViewPortsForASheet", 
            Title = "Get All Viewports for a Sheet", 
            ReadOnly = true)]
        [Description("Get all viewports for a Revit sheet.")]
        public Dictionary<string, object> GetAllViewPortsForASheet(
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
                // A missing id or an element that is not a sheet ends here, and the id is named in
                // the error text.
                if (sheet == null)
                {
                    throw new Exception($"Invalid sheet id: {m_sheetId}");
                }
                // Stays empty, and serializes to '[]', when the sheet has no viewports or none of
                // its ids resolve to a Viewport.
                var viewportsJson = new JArray();
                var viewportIds = sheet.GetAllViewports();
                foreach (var vpId in viewportIds)
                {
                    var viewport = doc.GetElement(vpId) as Autodesk.Revit.DB.Viewport;
                    if (viewport != null)
                    {
                        // Only X and Y of the box centre are kept below, so each Center is a
                        // two-number array such as [1.5, 0.75].
                        var center = viewport.GetBoxCenter();
                        var vpJson = new JObject
                        {
                            { "ViewportId", viewport.Id.Value },
                            { "ViewId", viewport.ViewId.Value },
                            { "Center", new JArray { center.X, center.Y } }
                        };
                        viewportsJson.Add(vpJson);
                    }
                }
                // The list is serialized to a string, so the caller must parse the viewports value
                // as JSON. The ids inside it are raw long values.
                var result = new Dictionary<string, object>
                {
                    { "viewports", JsonConvert.SerializeObject(viewportsJson) }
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
