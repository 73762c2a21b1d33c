/*
 * Groups element records that a caller supplies into named buckets by category, family, level or
 * type, without reading the Revit model. The tool method checks the input and stores it with the
 * grouping choice in instance fields. Execute later reads those fields, so both must be set before
 * it runs. The result maps each group key to its list of records under a single "result" entry.
 */
using Autodesk.MCP.Tools.Models;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.MCP.Tools.Tools.ReadModel
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class GroupElementsTool : ToolBase
    {
        public override string ToolName => "group_elements";

        [McpServerTool(
            Name = "group_elements",
            Title = "Group Elements",
            ReadOnly = true)]
        [Description("Groups elements by category, family, level, or type. " +
                     "Example of a simple prompt to call the tool (please note it has to first call query_model tool): Group me by family all doors from view with Id 10021 containing 'Single' in the name and with Fire Rating parameter containing '1 Hour'.")]
        public Dictionary<string, object> GroupElements(
            [Description("Elements to group in the form of BasicElementInfo structures ; this is usually the output from the get_element_data tool.")] List<BasicElementInfo> elementsToGroup,
            [Description("Grouping criteria: 'category', 'family', 'level', or 'type'.")] string groupBy = "category")
        {
            // A null or empty list is rejected before either field is written, so a failed call
            // leaves the previous request's fields unchanged.
            if (elementsToGroup == null || elementsToGroup.Count <= 0)
            {
                throw new McpException("No elements to group.");
            }

            m_elementsToGroup = elementsToGroup;
            m_groupBy = groupBy;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var grouped = new Dictionary<string, List<BasicElementInfo>>();
            // Lower-casing makes "Family" or "TYPE" match their cases. Any other value, including
            // a misspelling, falls to the default and returns every record under one "All" key.
            switch (m_groupBy.ToLower())
            {
                case "category":
                    // A null property becomes "Unknown" so that ToDictionary never receives a null
                    // key. For example, three doors with family names "Single-Flush",
                    // "Single-Flush" and null give {"Single-Flush": 2 records, "Unknown": 1
                    // record}.
                    grouped = m_elementsToGroup
                        .GroupBy(e => e.Category ?? "Unknown")
                        .ToDictionary(g => g.Key, g => g.ToList());
                    break;
                case "family":
                    grouped = m_elementsToGroup
                        .GroupBy(e => e.FamilyName ?? "Unknown")
                        .ToDictionary(g => g.Key, g => g.ToList());
                    break;
                case "level":
                    grouped = m_elementsToGroup
                        .GroupBy(e => e.LevelName ?? "Unknown")
                        .ToDictionary(g => g.Key, g => g.ToList());
                    break;
                case "type":
                    grouped = m_elementsToGroup
                        .GroupBy(e => e.TypeName ?? "Unknown")
                        .ToDictionary(g => g.Key, g => g.ToList());
                    break;
                default:
                    grouped["All"] = m_elementsToGroup;
                    break;
            }

            var ret = new Dictionary<string, object>
            {
                { "result", grouped }
            };

            return ret;
        }

        private List<BasicElementInfo> m_elementsToGroup;
        private string m_groupBy;
    }
}
