/*
 * Splits a caller-supplied list of element records into named buckets by one chosen property,
 * without touching the model. GroupElements checks the list, stores it and the criterion in
 * fields, and then calls ProcessRequest. Execute reads both fields, so it depends on that call
 * having run first. The output is one entry that maps each bucket name to the records in it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ModelContextProtocol.Server;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Assistant.Tools.Models;  

namespace Autodesk.Assistant.Tools.Tools.ReadModel
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GroupElementsTool : ToolBase
    {
        /// <summary>
        /// Set together with m_groupBy by GroupElements. If a caller passes null for the criterion,
        /// ToLower throws inside Execute's try and the call returns an error result.
        /// </summary>
        private List<ElementInfo> m_elementsToGroup;
        private string m_groupBy;

        /// <summary>
        /// Unique identifier for the MCP tool
        /// </summary>
        public override string ToolName => "groupElements";

        [McpServerTool(Name = "groupElements", Title = "Group Elements", ReadOnly = true)]
        [Description("Group elements by category, family, level, or type for organized analysis and coordination")]
        public Dictionary<string, object> GroupElements(
            [Description("Elements to group in the form of ElementInfo structures ; this is usually the output from the ModelQuery MCP tool")] List<ElementInfo> elementsToGroup,
            [Description("Grouping criteria: 'category', 'family', 'level', or 'type'")] string groupBy = "category")
        {
            // Null or empty input is rejected before any state is stored.
            if (elementsToGroup == null || elementsToGroup.Count == 0)
            {
                return HandleError("There were provided no elements to group");
            }
            m_elementsToGroup = elementsToGroup;
            m_groupBy = groupBy;

            return ProcessRequest();
        }

        /// <summary>
        /// Executes the main logic of the tool.
        /// </summary>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            // Group the provided elements
            Dictionary<string, List<ElementInfo>> groupedElements = new Dictionary<string, List<ElementInfo>>();
            try
            {
                // The criterion is matched after lowering its case, so "Level" and "LEVEL" both
                // select level grouping.
                switch (m_groupBy.ToLower())
                {
                    // A null property value goes into an "Unknown" bucket. An empty string keeps
                    // its own "" key, and a real value named "Unknown" merges with the nulls. For
                    // example, level names L1, L1 and null give {L1: 2 records, Unknown: 1
                    // record}.
                    case "category":
                        groupedElements = m_elementsToGroup
                            .GroupBy(e => e.Category ?? "Unknown")
                            .ToDictionary(g => g.Key, g => g.ToList());
                        break;

                    case "family":
                        groupedElements = m_elementsToGroup
                            .GroupBy(e => e.FamilyName ?? "Unknown")
                            .ToDictionary(g => g.Key, g => g.ToList());
                        break;

                    case "level":
                        groupedElements = m_elementsToGroup
                            .GroupBy(e => e.LevelName ?? "Unknown")
                            .ToDictionary(g => g.Key, g => g.ToList());
                        break;

                    case "type":
                        groupedElements = m_elementsToGroup
                            .GroupBy(e => e.TypeName ?? "Unknown")
                            .ToDictionary(g => g.Key, g => g.ToList());
                        break;

                    // An unrecognized criterion gives a single "All" bucket that holds the input
                    // list itself, not a copy.
                    default:
                        groupedElements["All"] = m_elementsToGroup;
                        break;
                }

                // Bucket keys compare case-sensitively, and each record lands in exactly one
                // bucket.
                return new Dictionary<string, object> { { "Result", groupedElements } };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
