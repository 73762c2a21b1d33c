/*
 * Reads chosen parameters from one Revit element and writes the same values onto several target
 * elements in one transaction. CopyParameters checks that the target and name arrays are non-empty
 * and stores them for Execute. Execute snapshots the source values as strings through
 * ElementParameterToolHelper.GetParameterValue. It then writes every snapshot to each target with
 * SetParameterValue and counts targets that took all values or only some. Values travel as text,
 * so each target parses them again according to the storage type of its own parameter.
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
    public class CopyParametersTool : ToolBase
    {

        /// <summary>
        /// The request is passed from CopyParameters to Execute through these fields.
        /// </summary>
        private long m_sourceElementId;
        private long[] m_targetElementIds;
        private string[] m_parameterNames;

        #region Parent Class Properties

        public override string ToolName => "copyParameters";

        #endregion

        #region Public Methods

        [McpServerTool(Name = "copyParameters", Title = "Copy Parameters", ReadOnly = false)]
        [Description("Copy parameters from one element to multiple target elements for standardization and quality control.")]
        public Dictionary<string, object> CopyParameters(
            [Description("The element ID to copy parameters from")]
            long sourceElementId,
            [Description("Array of element IDs to copy parameters to")]
            long[] targetElementIds,
            [Description("Array of parameter names to copy")]
            string[] parameterNames)
        {
            // The source ID is not checked here; Execute reports a missing source element.
            if (targetElementIds == null || targetElementIds.Length == 0)
            {
                return HandleError("Target element IDs array cannot be null or empty.");
            }

            if (parameterNames == null || parameterNames.Length == 0)
            {
                return HandleError("Parameter names array cannot be null or empty.");
            }

            m_sourceElementId = sourceElementId;
            m_targetElementIds = targetElementIds;
            m_parameterNames = parameterNames;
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
                int partialSuccessCount = 0;
                List<string> failures = new List<string>();

                // Get source element
                Element sourceElement = doc.GetElement(new ElementId(m_sourceElementId));
                if (sourceElement == null)
                {
                    return HandleError($"Source element with ID {m_sourceElementId} not found");
                }

                // Get source parameter values
                Dictionary<string, ElementParameterToolHelper.ParameterData> sourceParameters = new Dictionary<string, ElementParameterToolHelper.ParameterData>();
                // A name that is missing on the source or holds no value is dropped silently and
                // never reported as a failure. A duplicated name collapses into one dictionary
                // entry.
                foreach (string paramName in m_parameterNames)
                {
                    Parameter param = sourceElement.LookupParameter(paramName);
                    if (param != null && param.HasValue)
                    {
                        sourceParameters[paramName] = new ElementParameterToolHelper.ParameterData
                        {
                            Value = ElementParameterToolHelper.GetParameterValue(param),
                            StorageType = param.StorageType
                        };
                    }
                }

                // If none of the names yields a value, Execute stops before any transaction is
                // opened.
                if (!sourceParameters.Any())
                {
                    return HandleError("No valid parameters found on source element");
                }

                using (Transaction trans = new Transaction(doc, "Copy Parameters"))
                {
                    trans.Start();

                    try
                    {
                        // A target that is also the source simply has its own values written back.
                        foreach (long targetId in m_targetElementIds)
                        {
                            Element targetElement = doc.GetElement(new ElementId(targetId));
                            if (targetElement == null)
                            {
                                failures.Add($"Target element ID {targetId} not found");
                                continue;
                            }

                            int elementSuccessCount = 0;
                            List<string> elementFailures = new List<string>();

                            foreach (var param in sourceParameters)
                            {
                                // isTypeParameter is always false, so values land only on instance
                                // parameters of the target with that name. For example, an
                                // ElementId value 12345 is read as "12345" and parsed back with
                                // long.TryParse into the same ID.
                                string result = ElementParameterToolHelper.SetParameterValue(targetElement, param.Key, param.Value.Value, false, doc);
                                if (result.StartsWith("Success"))
                                {
                                    elementSuccessCount++;
                                }
                                else
                                {
                                    elementFailures.Add($"{param.Key}: {result}");
                                }
                            }

                            // A target is a full success only when every snapshot value was set.
                            // With 3 values of which 2 are set, the target gets one failure entry
                            // naming the failed parameter and adds 1 to partialSuccessCount. A
                            // target where all 3 fail gets a failure entry but no partial count.
                            if (!elementFailures.Any())
                            {
                                successCount++;
                            }
                            else
                            {
                                failures.Add($"ID {targetId}: Some or all parameters could not be copied - {string.Join(", ", elementFailures)}");
                                if(elementSuccessCount > 0)
                                {
                                    partialSuccessCount++;
                                }
                            }
                        }

                        trans.Commit();
                    }
                    catch
                    {
                        // Any exception outside the per-parameter helper calls, including from
                        // Commit, undoes every target already written before the generic error is
                        // thrown.
                        trans.RollBack();
                        throw new Exception("Failed to copy parameters");
                    }

                    var response = new Dictionary<string, object>
                    {
                        { "outcome", $"Parameter copy completed. Success: {successCount}/{m_targetElementIds.Length} elements" }
                    };

                    if (failures.Any())
                    {
                        // partialSuccessCount is reported only when failures exist; a missing
                        // target adds to failures without counting as partial.
                        response["partialSuccessCount"] = partialSuccessCount;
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
