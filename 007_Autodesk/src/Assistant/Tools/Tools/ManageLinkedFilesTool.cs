/*
 * Builds one list of the document's external references: every RevitLinkType and every
 * ImportInstance, each tagged with a Type of "Revit" or "CAD", its name and its element id. The
 * tool method passes straight to ProcessRequest, which runs Execute in the Revit API context.
 * Execute runs two collectors one after the other and appends to a shared JArray, so all Revit
 * entries come before all CAD entries in the output. Nothing is modified, and errors return
 * through HandleError.
 */
namespace Autodesk.Assistant.Tools.Tools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using Autodesk.Revit.UI;
    using ModelContextProtocol.Server;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


    [McpServerToolType]
    public class ManageLinkedFilesTool : ToolBase
    {
        /// <summary>
        /// Tool name
        /// </summary>
        public override string ToolName => "manageLinkedFiles";

        [McpServerTool(Name = "manageLinkedFiles")]
        [Description("Get comprehensive information about all linked files in the project.")]
        public Dictionary<string, object> ManageLinkedFiles()
        {
            return ProcessRequest();
        }


        /// <summary>
        /// Execute the tool
        /// </summary>
        /// <param name="uiApp">Revit UIApplication</param>
        /// <returns>Dictionary containing execution result</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                var doc = uiApp.ActiveUIDocument.Document;

                // Shared by both loops below; when the model has no links of either kind the
                // result is "[]".
                JArray linksObj = new JArray();

                // Get Revit links
                FilteredElementCollector revitLinks = new FilteredElementCollector(doc)
                    .OfClass(typeof(RevitLinkType));

                // RevitLinkType elements are link types, not placed instances, so a Revit model
                // placed several times is listed once.
                foreach (Element element in revitLinks)
                {
                    var revitLinkType = element as RevitLinkType;
                    if (revitLinkType != null)
                    {
                        JObject linkInfo = new JObject();
                        linkInfo.Add("Type", "Revit");
                        linkInfo.Add("Name", revitLinkType.Name);
                        // Id is the long ElementId value of the link type, e.g.
                        // {"Type":"Revit","Name":"...","Id":8801}.
                        linkInfo.Add("Id", revitLinkType.Id.Value);

                        linksObj.Add(linkInfo);
                    }
                }

                // Get CAD links
                FilteredElementCollector cadLinks = new FilteredElementCollector(doc)
                    .OfClass(typeof(ImportInstance));

                // No check separates linked from imported instances, so each ImportInstance found
                // is listed with Type "CAD", whichever way it was brought in.
                foreach (Element element in cadLinks)
                {
                    var cadInstance = element as ImportInstance;
                    if (cadInstance != null)
                    {
                        JObject linkInfo = new JObject();
                        linkInfo.Add("Type", "CAD");
                        linkInfo.Add("Name", cadInstance.Name);
                        // Unlike the Revit branch, this id belongs to the placed instance, so each
                        // placement appears as its own entry.
                        linkInfo.Add("Id", cadInstance.Id.Value);

                        linksObj.Add(linkInfo);
                    }
                }

                // Serialized to a string under "links"; clients parse it to get the array of
                // entries.
                var result = new Dictionary<string, object>
                {
                    { "links", JsonConvert.SerializeObject(linksObj) }
                };

                return result;
            }
            catch (Exception ex)
            {
                // Failure in either collector discards the partial list and returns only the error
                // dictionary.
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
