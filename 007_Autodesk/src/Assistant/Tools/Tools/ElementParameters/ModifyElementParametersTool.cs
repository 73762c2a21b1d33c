/*
 * Applies several parameter changes to one Revit element inside one transaction.
 * ModifyElementParameters requires a non-empty modification list and stores it with the element
 * ID. Execute looks up the element and passes each ParameterModification's name, value and type
 * flag to ElementParameterToolHelper.SetParameterValue in array order. It then commits whatever
 * succeeded. The response lists every success in full but caps the failure list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Assistant.Tools.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.ElementParameters
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class ModifyElementParametersTool : ToolBase
    {
        private long m_elementId;
        /// <summary>
        /// Each entry supplies ParameterName, Value and IsTypeParameter, which Execute passes
        /// straight to the helper.
        /// </summary>
        private ParameterModification[] m_parameterModifications;

        #region Parent Class Properties

        public override string ToolName => "modifyElementParameters";
        #endregion

        #region Public Methods

        [McpServerTool(Name = "modifyElementParameters", Title = "Modify Element Parameters", ReadOnly = false)]
        [Description("Modify multiple parameters of a single element efficiently in one transaction")]
        public Dictionary<string, object> ModifyElementParameters(
            [Description("Element ID to modify parameters for")]
            long elementId,
            [Description("Array of parameter modifications to apply")]
            ParameterModification[] parameterModifications)
        {
            // The element ID is not checked here; Execute reports a missing element before any
            // transaction starts.
            if (parameterModifications == null || parameterModifications.Length == 0)
            {
                return HandleError("Parameter modifications array cannot be null or empty.");
            }

            m_elementId = elementId;
            m_parameterModifications = parameterModifications;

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
                List<string> results = new List<string>();

                Element element = doc.GetElement(new ElementId(m_elementId));
                if (element == null)
                {
                    return HandleError($"Element with ID {m_elementId} not found");
                }

                using (Transaction trans = new Transaction(doc, "Modify Element Parameters"))
                {
                    try
                    {
                        trans.Start();

                        int successCount = 0;
                        List<string> failures = new List<string>();

                        // Modifications apply in array order, so two entries for the same
                        // parameter leave the later value. An entry with IsTypeParameter true
                        // changes the element's type and therefore every element that shares it.
                        foreach (var modification in m_parameterModifications)
                        {
                            string result = ElementParameterToolHelper.SetParameterValue(element, modification.ParameterName, modification.Value, modification.IsTypeParameter, doc);
                            // A failed entry neither stops the loop nor undoes earlier ones; only
                            // the Success/Error prefix from the helper decides how it is counted.
                            if (result.StartsWith("Success"))
                            {
                                successCount++;
                                results.Add($"{modification.ParameterName}: {result}");
                            }
                            else
                            {
                                failures.Add($"{modification.ParameterName}: {result}");
                            }
                        }

                        trans.Commit();

                        // results holds only successful entries and is not capped, unlike
                        // failures. For example, 7 requests with 1 success give one result, five
                        // listed failures and additionalFailures 1.
                        var response = new Dictionary<string, object>
                        {
                            { "outcome", $"Modified {successCount} of {m_parameterModifications.Length} parameters successfully." },
                            { "successCount", successCount },
                            { "totalRequested", m_parameterModifications.Length },
                            { "results", results }
                        };

                        if (failures.Count > 0)
                        {
                            response["failures"] = failures.Take(5).ToList();
                            if (failures.Count > 5)
                            {
                                response["additionalFailures"] = failures.Count - 5;
                            }
                        }
                        return response;
                    }
                    catch
                    {
                        // The response is built inside this try, so an exception from Commit or
                        // from building it rolls back every modification, and the outer catch
                        // returns a generic error.
                        trans.RollBack();
                        throw new Exception("Failed to modify element parameters.");
                    }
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
