/*
 * Lists every PipeType element in the active document as a JSON array of Id and Name pairs. The
 * tool method only calls ProcessRequest, which runs Execute inside the Revit API context and
 * blocks until the dictionary comes back. Execute collects the types, builds a JArray and returns
 * it as a string under "pipeTypes". If anything throws, it returns an error dictionary from
 * HandleError instead.
 */
namespace Autodesk.Assistant.Tools.Tools
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.Revit.UI;
    using ModelContextProtocol.Server;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


    [McpServerToolType]
    public class GetPipeTypesTool : ToolBase
    {
        /// <summary>
        /// Tool name
        /// </summary>
        public override string ToolName => "getPipeTypes";

        /// <summary>
        /// Get all available PipeType elements in the project (name and element ID).
        /// </summary>
        /// <returns>Dictionary with array of pipe type objects</returns>
        [McpServerTool(Name = "getPipeTypes", ReadOnly = true)]
        [Description("Lists all available PipeTypes in the current model (name and element ID).")]
        public Dictionary<string, object> GetPipeTypes()
        {
            // Returns whatever Execute produced, because ProcessRequest waits on the task's
            // result; there are no arguments to store first.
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
                // OfClass filters on the element class, so only pipe type elements are enumerated;
                // a model with none yields "[]" rather than an error.
                var collector = new FilteredElementCollector(doc)
                    .OfClass(typeof(PipeType));

                foreach (Element elem in collector)
                {
                    var pt = elem as PipeType;
                    if (pt != null)
                    {
                        // Id is the long value of the ElementId, so a type with id 12345 appears
                        // as {"Id":12345,"Name":"..."}.
                        arr.Add(new JObject
                        {
                            { "Id", pt.Id.Value },
                            { "Name", pt.Name }
                        });
                    }
                }

                // The array is stored as a JSON string, not a nested object, so clients must parse
                // the "pipeTypes" value a second time.
                var result = new Dictionary<string, object>
                {
                    { "pipeTypes", JsonConvert.SerializeObject(arr) }
                };

                return result;
            }
            catch (Exception ex)
            {
                // Wraps the message as {"error":{"details":...}}, so the MCP call returns normally
                // instead of throwing.
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
