/*
 * Computes summary counts over a list of element records supplied by the caller, without reading
 * the model. AnalyzeElements checks the list, keeps it in a field and then calls ProcessRequest.
 * Execute reads that field, so the entry method must run first. The result is one dictionary entry
 * that wraps counts by category, level and family, plus an error flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ModelContextProtocol.Server;
using Autodesk.Revit.UI;
using Autodesk.Assistant.Tools.Models;
using Autodesk.Assistant.Tools.Tools.ReadModel.Model;  

namespace Autodesk.Assistant.Tools.Tools.ReadModel
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class AnalyzeElementsTool : ToolBase
    {
        /// <summary>
        /// Input shared between AnalyzeElements and Execute; it is assigned only after the
        /// non-empty check passes.
        /// </summary>
        private List<ElementInfo> m_elementsToAnalyze;

        /// <summary>
        /// Unique identifier for the MCP tool
        /// </summary>
        public override string ToolName => "analyzeElements";

        [McpServerTool(Name = "analyzeElements", Title = "Analyze Elements", ReadOnly = true)]
        [Description("Perform statistical analysis of elements including category breakdown, level distribution, and family breakdown")]
        public Dictionary<string, object> AnalyzeElements([Description("Elements to analyze in the form of ElementInfo structures; this is usually the output from the ModelQuery MCP tool")] List<ElementInfo> elementsToAnalyze)
        {
            // A null or empty list returns an error result at once and leaves the field unchanged.
            if (elementsToAnalyze == null || elementsToAnalyze.Count == 0)
            {
                return HandleError("There were provided no elements to analyze");
            }
            m_elementsToAnalyze = elementsToAnalyze;

            return ProcessRequest();
        }

        /// <summary>
        /// Executes the main logic of the tool.
        /// </summary>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            // Each breakdown leaves out records whose key is null or empty, and the category
            // breakdown also drops the literal "Error". TotalElements still counts every record,
            // so a breakdown can add up to less. For example, categories Walls, Walls, Error give
            // TotalElements 3 and CategoryBreakdown {Walls: 2}. Keys compare case-sensitively, so
            // "Walls" and "walls" become two entries.
            try
            {
                // Analyze the provided elements
                ElementsAnalysisResult analysisResult = new ElementsAnalysisResult
                {
                    TotalElements = m_elementsToAnalyze.Count,
                    CategoryBreakdown = m_elementsToAnalyze
                        .Where(e => !string.IsNullOrEmpty(e.Category) && e.Category != "Error")
                        .GroupBy(e => e.Category)
                        .ToDictionary(g => g.Key, g => g.Count()),
                    LevelDistribution = m_elementsToAnalyze
                        .Where(e => !string.IsNullOrEmpty(e.LevelName))
                        .GroupBy(e => e.LevelName)
                        .ToDictionary(g => g.Key, g => g.Count()),
                    FamilyBreakdown = m_elementsToAnalyze
                        .Where(e => !string.IsNullOrEmpty(e.FamilyName))
                        .GroupBy(e => e.FamilyName)
                        .ToDictionary(g => g.Key, g => g.Count()),
                    HasErrors = m_elementsToAnalyze.Any(e => !string.IsNullOrEmpty(e.ErrorMessage))
                };

                // The whole analysis goes back under a single key. HasErrors is true when at least
                // one record has a non-empty ErrorMessage, whatever its category.
                return new Dictionary<string, object> { { "Analysis result", analysisResult } };
            }
            catch (Exception ex)
            {
                // Any exception thrown while building the counts becomes an error result instead
                // of propagating.
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
