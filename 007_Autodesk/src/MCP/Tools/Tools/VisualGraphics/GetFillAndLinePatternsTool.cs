/*
 * Returns, without modifying the model, the id and name of every fill pattern element and line
 * pattern element in the active document. The tool method only calls ProcessRequest, which runs
 * Execute in the Revit API context. Execute formats each pattern as one display string and returns
 * the fill and line lists under separate keys.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.MCP.Tools.Tools.VisualGraphics
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GetFillAndLinePatternsTool : ToolBase
    {
        public override string ToolName { get { return "get_fill_and_line_patterns"; } }

        [McpServerTool(Name = "get_fill_and_line_patterns", Title = "Get Fill And Line Patterns", ReadOnly = true)]
        [Description("Gets all project fill and line patterns in form of Id and name."
            + "Example of a simple prompt to call the tool: List me all available fill patterns.")]
        public Dictionary<string, object> GetFillAndLinePatterns()
        {
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            // OfClass restricts the collector to FillPatternElement, which is what lets Cast
            // succeed for each item.
            IEnumerable<FillPatternElement> fillPatternFilter = new FilteredElementCollector(doc).OfClass(typeof(FillPatternElement)).Cast<FillPatternElement>();

            List<string> fillPatterns = new List<string>();
            foreach (var fillPattern in fillPatternFilter)
            {
                // Each entry is plain text such as "Id: 12   ,   Name: 'Solid'", so a client must
                // parse the id back out of the string.
                fillPatterns.Add($"Id: {fillPattern.Id.Value}   ,   Name: '{fillPattern.Name}'");
            }

            IEnumerable<LinePatternElement> linePatternFilter = new FilteredElementCollector(doc).OfClass(typeof(LinePatternElement)).Cast<LinePatternElement>();

            List<string> linePatterns = new List<string>();
            foreach (var linePattern in linePatternFilter)
            {
                linePatterns.Add($"Id: {linePattern.Id.Value}   ,   Name: '{linePattern.Name}'");
            }

            // Both lists are returned as List<string> objects rather than a serialized string; a
            // document with no patterns of a kind gives an empty list for that key.
            return new Dictionary<string, object>
            {
                { "fillPatterns", fillPatterns },
                { "linePatterns", linePatterns }
            };
        }
    }
}
