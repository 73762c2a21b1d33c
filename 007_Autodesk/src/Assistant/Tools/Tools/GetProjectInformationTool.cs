/*
 * Reads the document's project information element and returns its name, number, address and
 * client name as one JSON object text. The tool method hands off to ProcessRequest, which runs
 * Execute in the Revit API context. Execute reads the four properties without a transaction
 * because nothing is modified, and any exception becomes an error dictionary via HandleError.
 */
namespace Autodesk.Assistant.Tools.Tools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using ModelContextProtocol.Server;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


    [McpServerToolType]
    public class GetProjectInformationTool : ToolBase
    {
        /// <summary>
        /// Tool name
        /// </summary>
        public override string ToolName => "getProjectInformation";

        /// <summary>
        /// Get project information
        /// </summary>
        /// <returns>Dictionary with project information</returns>
        [McpServerTool(Name = "getProjectInformation", ReadOnly = true)]
        [Description("Get comprehensive project information for documentation and management purposes.")]
        public Dictionary<string, object> GetProjectInformation()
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

                // ProjectInformation is the single project-wide info element, so no collector is
                // needed to find it.
                ProjectInfo projectInfo = doc.ProjectInformation;

                JObject resultObj = new JObject();
                // Keys here become the property names clients see, so renaming one changes the
                // tool's output contract.
                resultObj.Add("ProjectName", projectInfo.Name);
                resultObj.Add("ProjectNumber", projectInfo.Number);
                resultObj.Add("Address", projectInfo.Address);
                resultObj.Add("ClientName", projectInfo.ClientName);
                JObject resultingJObject = resultObj;

                // Serialized to a string under "projectInformation"; after parsing that string a
                // client gets an object such as
                // {"ProjectName":"...","ProjectNumber":"...","Address":"...","ClientName":"..."}.
                var result = new Dictionary<string, object>
                {
                    { "projectInformation", JsonConvert.SerializeObject(resultingJObject) }
                };

                return result;
            }
            catch (Exception ex)
            {
                // The prefixed message is wrapped as {"error":{"details":...}}, so failures reach
                // the caller as data rather than as an exception.
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
