using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.ElementOperations
{
    /// <summary>
    /// Tool that deletes an element based on its Id.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class DeleteElementsTool : ToolBase
    {
        public override string ToolName => "deleteElements";

        private long[] m_elementIds;

        /// <summary>
        /// Delete Revit elements by their IDs.
        /// Use this tool only when user explicitly asks for deleting elements (when they use words like 'delete' or 'remove'), do not use this tool in any other case, 
        /// e.g. when user asks for 'hiding' or 'turning off' elements. Before calling this tool, you have to prompt the user for explicit confirmation that they actually 
        /// want to proceed with the deletion operation, then wait for that confirmation. If you don't get the confirmation, then you don't call this tool by any means.
        /// </summary>
        [McpServerTool(
            Name = "deleteElements",
            Title = "Delete Elements",
            ReadOnly = false)]
        [Description("Delete elements by their IDs. Use this tool only when user explicitly asks for deleting elements " +
            "(when they use words like 'delete' or 'remove'), do not use this tool in any other case, e.g. when user asks for 'hiding' or 'turning off' elements. " +
            "Before calling this tool, you have to prompt the user for explicit confirmation that they actually want to proceed with the deletion operation, then wait for that confirmation. " +
            "If you don't get the confirmation, then you don't call this tool by any means.")]
        public Dictionary<string, object> DeleteElements([Description("The IDs of the elements to delete")] long[] elementIds)
        {
            // Rejects empty input before any transaction is opened, so an empty request never
            // reaches the model.
            if (elementIds == null || elementIds.Length == 0)
            {
                return HandleError("Element IDs array cannot be null or empty.");
            }
            // The ids are kept on the instance because ProcessRequest runs Execute later without
            // arguments; one instance serves one request at a time.
            m_elementIds = elementIds;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                if (uiApp.ActiveUIDocument == null)
                {
                    return HandleError("No active document!");
                }

                Document doc = uiApp.ActiveUIDocument.Document;

                // Every deletion in the batch shares this one transaction, so they commit or roll
                // back together.
                using (Transaction transaction = new Transaction(doc, "Delete Elements"))
                {
                    transaction.Start();
                    try
                    {
                        int deletedCount = 0;
                        List<string> failures = new List<string>();

                        foreach (long elementId in m_elementIds)
                        {
                            // An id with no element is recorded as a failure rather than aborting
                            // the batch.
                            Element element = doc.GetElement(new ElementId(elementId));
                            if (element != null)
                            {
                                try
                                {
                                    // Deleting one element can also delete elements that depend on
                                    // it, so a later id in the list may already be gone and be
                                    // reported as not found.
                                    doc.Delete(element.Id);
                                    deletedCount++;
                                }
                                catch (Exception ex)
                                {
                                    // A failure on one element is recorded and the loop goes on;
                                    // the transaction still commits what did succeed.
                                    failures.Add($"Element ID {elementId}: {ex.Message}");
                                }
                            }
                            else
                            {
                                failures.Add($"Element ID {elementId} not found.");
                            }
                        }

                        // Commits even when some ids failed, so a partial deletion is kept.
                        transaction.Commit();

                        var result = new Dictionary<string, object>
                        {
                            { "outcome", $"Deleted {deletedCount} of {m_elementIds.Length} elements." }
                        };

                        if (failures.Count > 0)
                        {
                            // Only the first five failures are returned to keep the reply short;
                            // for example, 8 failures give 5 messages plus additionalFailures = 3.
                            result["failures"] = failures.Take(5).ToList();
                            if (failures.Count > 5)
                            {
                                result["additionalFailures"] = failures.Count - 5;
                            }
                        }

                        return result;
                    }
                    catch
                    {
                        // Reached only if something outside the per-element handling throws, such
                        // as Commit itself; nothing from the batch is kept then.
                        transaction.RollBack();
                        throw new Exception("Failed to delete elements.");
                    }
                }
            }
            catch (Exception ex)
            {
                return HandleError("An error occurred: " + ex.Message);
            }
        }
    }
}
