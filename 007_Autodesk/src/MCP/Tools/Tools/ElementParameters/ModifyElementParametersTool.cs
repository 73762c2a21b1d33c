/*
 * Applies one set of parameter edits, optionally with a type change, to every listed Revit element
 * inside a single transaction. ModifyElementParameters splits any "Type" entries off into a type
 * id, stores the rest with the ids in fields, and calls ProcessRequest. Execute runs
 * UpdateOneElement for each id, which changes the type first and then sets each parameter through
 * ElementParameterToolHelper. Each outcome goes to a ModifyElementStatusTracker, which counts
 * successes and keeps messages per element id. Failures that the helpers report are kept as
 * messages and committed along with the successes, while a thrown exception rolls back everything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.MCP.Tools.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.ElementParameters
{
    internal class ModifyElementStatusTracker : ElementStatusTracker
    {
        /// <summary>
        /// Success messages keyed by element id string, with one list per element in the order they
        /// were recorded.
        /// </summary>
        private readonly Dictionary<string, List<string>> m_results = new Dictionary<string, List<string>>();

        internal void recordResult(bool success, string result, long elementId)
        {
            // Failures are passed to the base class's recordError instead of this dictionary, and
            // this method does not count them itself.
            if(!success)
            {
                recordError(result, elementId);
                return;
            }

            // Each successful type change or parameter edit counts once, so the outcome counts
            // edits, not elements.
            m_requestedCount++;
            m_successCount++;

            var idString = elemIdStr(elementId);
            if (!m_results.TryGetValue(idString, out var value))
            {
                value = new List<string>();
                m_results[idString] = value;
            }

            value.Add(result);
        }

        protected override string getOutcomeString()
        {
            return $"Modified {m_successCount} of {m_requestedCount} parameters successfully.";
        }

        protected override object getResults()
        {
            return m_results;
        }
    }

    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true, ForPublicServer = false)]
    public class ModifyElementParametersTool : ToolBase
    {
        public override string ToolName => "modify_element_parameters";
        private List<long> m_elementIds;
        private long m_newTypeId;
        private List<ParameterModification> m_parameterModifications;

        [McpServerTool(Name = "modify_element_parameters", Title = "Modify Element Parameters", ReadOnly = false)]
        [Description("Modifies multiple parameters of multiple elements in a single operation, the same parameter modifications are applied to all specified elements." +
            " Note 1: If you want to change just element's type, you can use change_element_type tool, which is specialized in that." +
            " Note 2: Changing elements' parameter values may result in errors and/or warnings in the model, and the user has to manage them. " +
            "Example of a simple prompt to call the tool: " +
            "Change height to 1200 and width to 300 for elements with Ids 121, 122 and 123.")]
        public Dictionary<string, object> ModifyElementParameters(
            [Description("Ids of the elements to modify parameters for.")]
            IList<long> elementIds,
            [Description("Parameter modifications to apply.")]
            IList<ParameterModification> parameterModifications)
        {
            // This check runs before the Type entries are split off, so a list holding only Type
            // entries passes and results in just a type change.
            if (parameterModifications == null || parameterModifications.Count == 0)
            {
                throw new McpException("No parameter modifications to apply.");
            }
            (m_newTypeId, m_parameterModifications) = ExtractTypeIdParam(parameterModifications);
            m_elementIds = elementIds.ToList();
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            if (uiApp.ActiveUIDocument == null)
            {
                throw new McpException("No active document has been found.");
            }
            Document doc = uiApp.ActiveUIDocument.Document;
            ModifyElementStatusTracker statusTracker = new ModifyElementStatusTracker();

            // Failures that the helpers report through a success flag do not roll back; only an
            // exception does, and it then undoes the changes for every element.
            using (Transaction transaction = new Transaction(doc, Properties.Resources.Transaction_ModifyElementParameters))
            {
                try
                {
                    transaction.Start();
                    foreach (var id in m_elementIds)
                    {
                        UpdateOneElement(doc, id, statusTracker);
                    }
                    transaction.Commit();

                    Dictionary<string, object> result = new Dictionary<string, object>();
                    statusTracker.addResults(result, 5);
                    return result;
                }
                catch (Exception ex)
                {
                    transaction.RollBack();
                    throw new McpException("Failed to modify element parameters: " + ex.Message + ".");
                }
            }
        }

        private void UpdateOneElement(Document doc, long elementId, ModifyElementStatusTracker statusTracker)
        {
            Element element = doc.GetElement(new ElementId(elementId));

            if (element == null)
            {
                statusTracker.recordResult(false, "Element not found", elementId);
                return;
            }

            // -1 means no usable Type entry was given. When ChangeType returns a valid id, the
            // element is fetched again so the parameter edits land on the element that id names.
            if (m_newTypeId != -1)
            {
                var (success, message, newId) = ElementParameterToolHelper.ChangeType(element, m_newTypeId);
                if (newId != ElementId.InvalidElementId)
                {
                    element = doc.GetElement(newId);
                }
                statusTracker.recordResult(success, "Type: " + message, elementId);
            }

            foreach(var paramMod in m_parameterModifications)
            {
                // Each modification is tried even if an earlier one failed, and its message is
                // prefixed with the parameter name.
                var (success, message) = ElementParameterToolHelper.SetParameterValue(element, paramMod.ParameterName, paramMod.Value);
                statusTracker.recordResult(success, paramMod.ParameterName + ": " + message, elementId);
            }
        }

        // returns the first valid TypeId found (or -1 if none) and the parameterModifications without the TypeId ones
        private (long, List<ParameterModification>) ExtractTypeIdParam(IList<ParameterModification> parameterModifications)
        {
            List<ParameterModification> filteredModifications = new List<ParameterModification>();
            List<long> typeIds = new List<long>();

            foreach (var mod in parameterModifications)
            {
                string paramStr = mod.ParameterName;
                // The comparison is case-sensitive: only the exact name "Type" is read as a type
                // id, while "type" goes through as an ordinary parameter.
                if (paramStr.Equals("Type"))
                {
                    long typeId;
                    if (!long.TryParse(mod.Value, out typeId))
                    {
                        // A non-numeric value aborts the whole request before any transaction
                        // starts.
                        throw new McpException($"TypeId value {mod.Value} is invalid.");
                    }
                    typeIds.Add(typeId);
                }
                else
                {
                    filteredModifications.Add(mod);
                }
            }
            // The first positive id wins; for example, Type values "0" and "345" give 345. If no
            // value is positive, the result is -1.
            return (typeIds.Where(t => t > 0).FirstOrDefault(-1), filteredModifications);
        }
    }
}
