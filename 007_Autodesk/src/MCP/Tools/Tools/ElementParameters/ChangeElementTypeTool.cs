/*
 * Changes the type of a batch of elements to one target type inside a single Revit transaction and
 * reports how many succeeded. ChangeElementType checks the id list, stores the ids and the target
 * type id in fields, and hands off to ProcessRequest; Execute reads those fields against the
 * active document. A family instance gets its Symbol swapped to the target, which must be a family
 * symbol. Any other element that has a type goes through ChangeTypeId. A problem with one element
 * is recorded as a failure string and does not stop the loop, so one bad id still leaves the other
 * elements changed.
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
    public class ChangeElementTypeTool : ToolBase
    {
        /// <summary>
        /// Request state written by ChangeElementType and read by Execute. Both fields are
        /// overwritten on every call, so they only ever describe the latest request.
        /// </summary>
        private long[] m_elementIds;
        private long m_newTypeId;

        public override string ToolName => "change_element_type";

        [McpServerTool(Name = "change_element_type", Title = "Change Element Type", ReadOnly = false)]
        [Description("Changes current elements' types or family symbols to given one. Note 1: Current and new element types/family symbols have to be of the same category. Note 2: Changing elements' types/family symbols may result in errors and/or warnings in the model, and the user has to manage them. Example of a simple prompt to call the tool: Change types of elements with Ids 121, 122 and 123 to type with Id 1007.")]
        public Dictionary<string, object> ChangeElementType(
            [Description("Ids of elements to have type/family symbol changed.")] long[] elementIds,
            [Description("Id of the target type.")] long newTypeId)
        {
            // Validate input parameters
            if (elementIds == null || elementIds.Length == 0)
            {
                // Only a null or empty list is rejected here. Duplicates and unknown ids pass
                // through and are handled one by one in Execute.
                throw new McpException("No elements to have type/family symbol changed.");
            }

            m_elementIds = elementIds;
            m_newTypeId = newTypeId;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            int successCount = 0;
            List<string> failures = new List<string>();

            // Pre-validate new type
            if (doc.GetElement(new ElementId(m_newTypeId)) is not ElementType newType)
            {
                // A missing id, or one that resolves to something other than an ElementType, fails
                // the whole request before any transaction opens, so nothing is changed.
                throw new McpException("Element type with Id " + m_newTypeId + " not found.");
            }

            // Start a transaction for changing element types
            using (Transaction t = new Transaction(doc, Properties.Resources.Transaction_ChangeElementType))
            {
                t.Start();

                // Exceptions from changing a single element are caught inside the loop. This outer
                // handler only sees errors raised outside those per-element blocks, such as from
                // GetElement or Commit, and it rolls back every change made so far in the batch.
                try
                {
                    // Change types for elements
                    foreach (long elemId in m_elementIds)
                    {
                        Element element = doc.GetElement(new ElementId(elemId));
                        if (element == null)
                        {
                            failures.Add("Element with Id " + elemId + " not found.");
                            continue;
                        }

                        try
                        {
                            bool isChanged = false;

                            // Try to cast to FamilyInstance for FamilySymbol transfer
                            if (element is FamilyInstance instanceElement)
                            {
                                // A family instance can only take a FamilySymbol. If the target is
                                // some other ElementType, this instance is recorded as a failure
                                // and skipped, while non-instance elements in the same batch can
                                // still be changed.
                                if (newType is FamilySymbol familySymbol)
                                {
                                    // Ensure symbol is active
                                    if (!familySymbol.IsActive)
                                        familySymbol.Activate();

                                    instanceElement.Symbol = familySymbol;
                                    isChanged = true;
                                }
                                else
                                {
                                    failures.Add("Id " + elemId + ": New type is not a valid family symbol for this family instance.");
                                    continue;
                                }
                            }
                            else
                            {
                                // Non-family-instance
                                if (element.GetTypeId() != ElementId.InvalidElementId)
                                {
                                    // Elements whose GetTypeId is InvalidElementId have no type to
                                    // swap and are reported as failures instead. For the rest, any
                                    // exception that ChangeTypeId throws is caught below and
                                    // recorded with its message.
                                    element.ChangeTypeId(new ElementId(m_newTypeId));
                                    isChanged = true;
                                }
                                else
                                {
                                    // System elements - skip
                                    failures.Add("Id " + elemId + ": Element type cannot be changed.");
                                    continue;
                                }
                            }

                            if (isChanged)
                                successCount++;
                        }
                        catch (Exception ex)
                        {
                            // The exception text is kept per element so the caller can see why
                            // that id was not changed. The loop then continues with the next id.
                            failures.Add("Id " + elemId + ": " + ex.Message);
                        }
                    }

                    t.Commit();
                }
                catch
                {
                    t.RollBack();
                    throw new McpException("Failed to change the type of the elements.");
                }

                // Success is counted against the requested length, duplicates and missing ids
                // included. For example, 3 ids with one missing and two changed give "Success: 2/3
                // elements".
                Dictionary<string, object> response = new Dictionary<string, object>
                {
                    { "outcome", $"Element type change completed. Success: {successCount}/{m_elementIds.Length} elements" },
                    { "newTypeId", m_newTypeId }
                };

                if (failures.Any())
                {
                    // Only the first five failure messages are returned. With 8 failures the
                    // response lists 5 and sets additionalFailures to 3. With no failures neither
                    // key is present.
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
