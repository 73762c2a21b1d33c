/*
 * Copies named parameter values from one source element onto several target elements in one
 * transaction. CopyParameters checks and stores the request. Execute first reads the source values
 * as strings through ElementParameterToolHelper.GetParameterValueString. It then writes each value
 * to each target through SetParameterValue, which parses the string according to the target
 * parameter's storage type. A target counts as a full success only when every copied parameter is
 * set, and as a partial success when some of them are. Any target with a failed parameter gets a
 * failure message listing those parameters. Failed targets neither stop the loop nor undo the
 * changes made to other targets.
 */
using Autodesk.MCP.Tools.Properties;
using Autodesk.MCP.Tools.Tools;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools.ElementParameters
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class CopyParametersTool : ToolBase
    {
        /// <summary>
        /// Request state written by CopyParameters and read by Execute. It is overwritten on every
        /// call.
        /// </summary>
        private long m_sourceElementId;
        private long[] m_targetElementIds;
        private string[] m_parameterNames;

        public override string ToolName => "copy_parameters";

        [McpServerTool(Name = "copy_parameters", Title = "Copy Parameters", ReadOnly = false)]
        [Description("Copies parameter values from one element to multiple target elements. Note: Changing elements' parameter values may result in errors and/or warnings in the model, and the user has to manage them. Example of a simple prompt to call the tool: Copy height and width of element with Id 121 to elements with Ids 122, 123 and 124.")]
        public Dictionary<string, object> CopyParameters(
            [Description("Id of the element to copy parameter values from.")] long sourceElementId,
            [Description("Ids of the elements to copy parameter values to.")] long[] targetElementIds,
            [Description("Names of parameters to have values copied.")] string[] parameterNames)
        {
            // Validate input parameters
            if (targetElementIds == null || targetElementIds.Length == 0)
            {
                throw new McpException("No elements to copy parameter values to.");
            }
            // The source id itself is not checked here. A missing source element is rejected in
            // Execute instead.
            if (parameterNames == null || parameterNames.Length == 0)
            {
                throw new McpException("No parameters to have values copied.");
            }

            m_sourceElementId = sourceElementId;
            m_targetElementIds = targetElementIds;
            m_parameterNames = parameterNames;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            if (uiApp.ActiveUIDocument == null)
            {
                throw new McpException("No active document has been found.");
            }
            Document doc = uiApp.ActiveUIDocument.Document;

            int successCount = 0;
            int partialSuccessCount = 0;
            List<string> failures = new List<string>();

            // Get source element and parameters
            Element sourceElement = doc.GetElement(new ElementId(m_sourceElementId));
            if (sourceElement == null)
            {
                throw new McpException("Source element with Id " + m_sourceElementId + " not found.");
            }

            // Retrieve parameter values from source element
            Dictionary<string, ElementParameterToolHelper.ParameterData> parametersToCopy = new Dictionary<string, ElementParameterToolHelper.ParameterData>();
            foreach (string paramName in m_parameterNames)
            {
                // LookupParameter yields one parameter for the name. Names that are absent on the
                // source, or that have no value there, are dropped silently. A repeated name just
                // overwrites its own dictionary entry.
                Parameter param = sourceElement.LookupParameter(paramName);
                if (param is { HasValue: true })
                {
                    // Values are captured as strings before the transaction starts. Writes to the
                    // targets therefore cannot change what gets copied, even when the source is
                    // also listed as a target.
                    parametersToCopy[paramName] = new ElementParameterToolHelper.ParameterData
                    {
                        Value = ElementParameterToolHelper.GetParameterValueString(param),
                        StorageType = param.StorageType
                    };
                }
            }

            // The request fails only when none of the names resolved. If some did, the unresolved
            // ones are not reported anywhere.
            if (!parametersToCopy.Any())
            {
                throw new McpException("No valid parameters found on source element.");
            }

            // Start a transaction for copying parameters
            using (Transaction t = new Transaction(doc, Properties.Resources.Transaction_CopyParameters))
            {
                t.Start();

                // SetParameterValue reports its problems as result tuples rather than exceptions.
                // This handler therefore only sees errors raised outside it, such as from
                // GetElement or Commit, and it rolls back the changes to every target.
                try
                {
                    // Copy parameters to target elements
                    foreach (long targetElemId in m_targetElementIds)
                    {
                        Element targetElement = doc.GetElement(new ElementId(targetElemId));
                        if (targetElement == null)
                        {
                            failures.Add("Target element Id " + targetElemId + " not found.");
                            continue;
                        }

                        // For each target element, do parameter changes that are possible
                        int changedParamCount = 0;
                        // The counter and the failed list are reset for each target, so each
                        // target is classified on its own.
                        List<string> failedParams = new List<string>();
                        foreach (var paramData in parametersToCopy)
                        {
                            // Only the string travels to the target, and it is parsed by the
                            // target parameter's storage type. For example, "2.5" copied into an
                            // Integer parameter fails integer parsing and is reported as an
                            // invalid value.
                            var (success, message) = ElementParameterToolHelper.SetParameterValue(
                                targetElement,
                                paramData.Key,
                                paramData.Value.Value);

                            if (success)
                            {
                                changedParamCount++;
                                continue;
                            }

                            failedParams.Add(paramData.Key + ": " + message);
                        }

                        // Determine whether successfully changed all or some of the parameters, or not any
                        if (!failedParams.Any())
                        {
                            // A target with no failed parameters counts as a full success.
                            successCount++;
                            continue;
                        }
                        else
                        {
                            // Example: with three names, if two are set and one is rejected, the
                            // target is listed in failures and counted in partialSuccessCount but
                            // not in successCount. If all three are rejected, it is only listed in
                            // failures.
                            failures.Add($"Id {targetElemId}: Values of some or all parameters could not be copied - " + string.Join(", ", failedParams));
                            if (changedParamCount > 0)
                            {
                                partialSuccessCount++;
                            }
                        }
                    }

                    t.Commit();
                }
                catch
                {
                    t.RollBack();
                    throw new McpException("Failed to copy parameter values.");
                }

                // The outcome counts only full successes, measured against the number of requested
                // targets, missing ids included.
                Dictionary<string, object> response = new Dictionary<string, object>
                {
                    { "outcome", $"Parameter values copy completed. Success: {successCount}/{m_targetElementIds.Length} elements." }
                };

                if (failures.Any())
                {
                    // partialSuccessCount is reported only when there are failures. The failure
                    // list is capped at five entries, and the remainder is counted in
                    // additionalFailures.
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
    }
}
