/*
 * Applies one parameter value to a list of Revit elements inside a single transaction and reports
 * how many succeeded. The MCP entry method rejects a null or empty ID list, copies its arguments
 * into the instance fields and calls ProcessRequest. Execute reads those fields, so they must be
 * set before it runs. Each element is written through
 * ElementParameterToolHelper.SetParameterValue, and the text it returns decides success or
 * failure. Per-element failures are collected rather than thrown, so the transaction commits
 * whatever did succeed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.ElementParameters
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class BatchModifyParameterTool : ToolBase
    {
        /// <summary>
        /// These fields are filled by BatchModifyParameter and read by Execute, so they carry the
        /// request from one method to the other.
        /// </summary>
        private long[] m_elementIds;
        private string m_parameterName;
        private string m_parameterValue;
        private bool m_isTypeParameter;

        #region Parent Class Properties

        public override string ToolName => "batchModifyParameter";

        #endregion

        #region Public Methods

        [McpServerTool(Name = "batchModifyParameter", Title = "Batch Modify Parameter", ReadOnly = false)]
        [Description("Batch modify the same parameter across multiple elements for efficient project-wide standardization.")]
        public Dictionary<string, object> BatchModifyParameter(
            [Description("List of element ids whose parameters need to be updated.")]
            long[] elementIds,
            [Description("Name of parameter to be changed.")]
            string parameterName,
            [Description("Value to set the parameter to.")]
            string parameterValue,
            [Description("A boolean whether the parameter is a type.")]
            bool isTypeParameter)
        {
            // Only the ID array is checked here; a missing parameter name or an unparseable value
            // shows up later as a per-element failure string from the helper.
            if (elementIds == null || elementIds.Length == 0)
            {
                return HandleError("Element IDs array cannot be null or empty.");
            }

            m_elementIds = elementIds;
            m_parameterName = parameterName;
            m_parameterValue = parameterValue;
            m_isTypeParameter = isTypeParameter;

            return ProcessRequest();
        }

        #endregion

        #region Parent Class Methods

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                if (uiApp.ActiveUIDocument == null)
                {
                    return HandleError("No active document!");
                }

                Document doc = uiApp.ActiveUIDocument.Document;
                int successCount = 0;
                List<string> failures = new List<string>();

                using (Transaction trans = new Transaction(doc, "Batch Modify Parameter"))
                {
                    trans.Start();

                    try
                    {
                        foreach (long elementId in m_elementIds)
                        {
                            Element element = doc.GetElement(new ElementId(elementId));
                            // An ID with no element is recorded and skipped but still counts in
                            // the denominator, e.g. 3 IDs with 1 missing and 2 set give "Success:
                            // 2/3".
                            if (element == null)
                            {
                                failures.Add($"Element ID {elementId} not found");
                                continue;
                            }

                            string result = ElementParameterToolHelper.SetParameterValue(element, m_parameterName, m_parameterValue, m_isTypeParameter, doc);
                            // The helper reports problems as "Error..." text instead of throwing,
                            // so this prefix is the only success test; a duplicated ID is set and
                            // counted twice.
                            if (result.StartsWith("Success"))
                            {
                                successCount++;
                            }
                            else
                            {
                                failures.Add($"ID {elementId}: {result}");
                            }
                        }

                        trans.Commit();
                    }
                    catch
                    {
                        // Any exception escaping the loop or Commit discards every change made so
                        // far, and the generic exception thrown next becomes an error response in
                        // the outer catch.
                        trans.RollBack();
                        throw new Exception("Failed to batch update parameter.");
                    }

                    var response = new Dictionary<string, object>
                    {
                        { "outcome", $"Batch modification completed. Success: {successCount}/{m_elementIds.Length} elements" }
                    };

                    if (failures.Any())
                    {
                        // Only the first five failure messages are returned; with 8 failures, five
                        // are listed and additionalFailures is 3.
                        response["failures"] = failures.Take(5).ToList();
                        if (failures.Count > 5)
                        {
                            response["additionalFailures"] = failures.Count - 5;
                        }
                    }

                    return response;
                }
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }

        #endregion
    }
}
