/*
 * Lists every WireType element in the active document as a JSON array holding each type's element
 * id and name. The tool method calls ProcessRequest, which runs Execute in the Revit API context
 * and waits for its result. Execute gathers the types with a class filter and returns the
 * serialized array under "wireTypes". Exceptions are returned as an error dictionary through
 * HandleError.
 */
namespace Autodesk.Assistant.Tools.Tools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;
    using Autodesk.Revit.UI;
    using ModelContextProtocol.Server;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


    [McpServerToolType]
    public class GetWireTypesTool : ToolBase
    {
        /// <summary>
        /// Tool name
        /// </summary>
        public override string ToolName => "getWireTypes";

        /// <summary>
        /// Get all available WireType elements in the project (name and element ID).
        /// </summary>
        /// <returns>Dictionary with array of wire type objects</returns>
        [McpServerTool(Name = "getWireTypes", ReadOnly = true)]
        [Description("Lists all available WireTypes in the current model with their neutral and max size information.")]
        public Dictionary<string, object> GetWireTypes()
        {
            // No arguments are taken, so nothing needs storing before ProcessRequest hands control
            // to Execute.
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

                var arr = new JArray();
                // OfClass keeps only wire type elements; a model without any returns "[]" rather
                // than an error.
                var collector = new FilteredElementCollector(doc)
                    .OfClass(typeof(WireType));

                foreach (Element elem in collector)
                {
                    var wt = elem as WireType;
                    if (wt != null)
                    {
                        // Only Id, as the long ElementId value, and Name are written per type,
                        // giving entries like {"Id":4567,"Name":"..."}.
                        arr.Add(new JObject
                        {
                            { "Id", wt.Id.Value },
                            { "Name", wt.Name }
                        });
                    }
                }

                // The array goes out as a JSON string under "wireTypes", so the client parses that
                // value separately.
                var result = new Dictionary<string, object>
                {
                    { "wireTypes", JsonConvert.SerializeObject(arr) }
                };

                return result;
            }
            catch (Exception ex)
            {
                // The exception text is kept in the "details" entry of the returned error
                // dictionary.
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
