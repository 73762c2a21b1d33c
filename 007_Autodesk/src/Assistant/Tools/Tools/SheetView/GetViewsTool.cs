/*
 * Lists the views of the active document as JSON text under 'views', giving each view's id, name
 * and ViewType name. Execute collects all non-type View elements, then drops schedules, sheets,
 * browser, internal and undefined views, and templates, before building the array.
 */
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class GetViewsTool : ToolBase
    {
        public override string ToolName => "getViews";

        [McpServerTool(Name = "getViews", Title = "Get All Revit Views", ReadOnly = true)]
        [Description("Get all Revit views (their Ids, names and types)")]
        public Dictionary<string, object> GetViews()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                JArray viewArray = new JArray();

                // Get the views
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                // WhereElementIsNotElementType removes view type elements; the remaining
                // exclusions are applied per view in the loop.
                IList<Element> allviews = collector.OfClass(typeof(Autodesk.Revit.DB.View)).WhereElementIsNotElementType().ToElements();

                foreach (Element elem in allviews)
                {
                    Autodesk.Revit.DB.View view = elem as Autodesk.Revit.DB.View;
                    // Schedules and sheets are excluded by class and templates by IsTemplate, so a
                    // floor plan template is dropped while a floor plan that uses it is kept.
                    if (view != null && !(view is ViewSchedule) && !(view is ViewSheet) && view.ViewType != ViewType.ProjectBrowser && view.ViewType != ViewType.SystemBrowser && view.ViewType != ViewType.Internal && view.ViewType != ViewType.Undefined && !view.IsTemplate)
                    {
                        JObject viewInfo = new JObject
                        {
                            { "Id", view.Id.Value },
                            { "Name", view.Name },
                            { "Type", view.ViewType.ToString() }
                        };

                        viewArray.Add(viewInfo);
                    }
                }
                // The key is lowercase 'views', unlike 'Sheets' and 'Templates' in the sibling
                // tools, and no views yields '[]'.
                return new Dictionary<string, object>
                {
                    { "views", JsonConvert.SerializeObject(viewArray) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
