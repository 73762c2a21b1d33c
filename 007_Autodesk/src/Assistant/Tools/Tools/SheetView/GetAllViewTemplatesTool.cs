/*
 * Lists every view template in the active document as JSON text, ordered by view type name and
 * then by template name. Execute collects non-type View elements and keeps only templates. For
 * each template it builds one object with its id, name, type, a family label from GetViewFamily,
 * scale, detail level and display style. The array is serialized to a string stored under
 * 'Templates', so callers receive JSON text rather than a nested object.
 */
using ModelContextProtocol.Server;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


namespace Autodesk.Assistant.Tools.Tools.SheetView
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class GetAllViewTemplatesTool : ToolBase
    {
        public override string ToolName => "getAllViewTemplates";

        [McpServerTool(Name = "getAllViewTemplates", Title = "Get All View Templates", ReadOnly = true)]
        [Description("Get comprehensive list of all view templates in the project. Returns detailed information including template IDs, names, view types, scales, and display settings. Essential for discovering available templates and maintaining drawing standards.")]
        public Dictionary<string, object> GetAllViewTemplates()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                JArray templateArray = new JArray();

                // Get all views in the project
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                // Sorting uses the ViewType name as text, so 'AreaPlan' comes before 'FloorPlan'
                // whatever the enum's numeric order.
                var allViews = collector
                    .OfClass(typeof(Autodesk.Revit.DB.View))
                    .WhereElementIsNotElementType()
                    .Cast<Autodesk.Revit.DB.View>()
                    .Where(v => v.IsTemplate)  // Only get actual templates
                    .OrderBy(v => v.ViewType.ToString())
                    .ThenBy(v => v.Name);

                foreach (Autodesk.Revit.DB.View view in allViews)
                {
                    // Id is the long value of the template's element id, and the enum fields are
                    // written as their names.
                    JObject templateInfo = new JObject
                    {
                        { "Id", view.Id.Value },
                        { "Name", view.Name },
                        { "ViewType", view.ViewType.ToString() },
                        { "ViewFamily", GetViewFamily(view) },
                        { "Scale", view.Scale },
                        { "DetailLevel", view.DetailLevel.ToString() },
                        { "DisplayStyle", view.DisplayStyle.ToString() }
                    };

                    templateArray.Add(templateInfo);
                }

                // A project with no templates yields the string '[]' rather than an error.
                return new Dictionary<string, object>
                {
                    { "Templates", Newtonsoft.Json.JsonConvert.SerializeObject(templateArray) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }

        /// <summary>
        /// Maps common view types to short labels, so ThreeD gives '3D', DraftingView gives
        /// 'Drafting' and DrawingSheet gives 'Sheet'. Any other type, such as AreaPlan, falls
        /// through to its enum name unchanged.
        /// </summary>
        private string GetViewFamily(Autodesk.Revit.DB.View view)
        {
            switch (view.ViewType)
            {
                case Autodesk.Revit.DB.ViewType.FloorPlan:
                    return "FloorPlan";
                case Autodesk.Revit.DB.ViewType.CeilingPlan:
                    return "CeilingPlan";
                case Autodesk.Revit.DB.ViewType.Elevation:
                    return "Elevation";
                case Autodesk.Revit.DB.ViewType.Section:
                    return "Section";
                case Autodesk.Revit.DB.ViewType.ThreeD:
                    return "3D";
                case Autodesk.Revit.DB.ViewType.DraftingView:
                    return "Drafting";
                case Autodesk.Revit.DB.ViewType.Legend:
                    return "Legend";
                case Autodesk.Revit.DB.ViewType.Schedule:
                    return "Schedule";
                case Autodesk.Revit.DB.ViewType.DrawingSheet:
                    return "Sheet";
                default:
                    return view.ViewType.ToString();
            }
        }
    }
}
