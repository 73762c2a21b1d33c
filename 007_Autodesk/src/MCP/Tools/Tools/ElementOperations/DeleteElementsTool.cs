/*
 * Deletes a list of Revit elements inside one transaction and reports how many were removed.
 * DeleteElements checks the ids and stores them in a field before calling ProcessRequest. Execute
 * receives only the UIApplication, so it reads the ids from that field. Errors from deleting a
 * single element are collected rather than thrown, so the batch still commits when some ids fail.
 * The reply holds an outcome line and up to five failure messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.ElementOperations
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class DeleteElementsTool : ToolBase
    {
        public override string ToolName => "delete_elements";
        /// <summary>
        /// Holds the ids of the current request; DeleteElements sets it just before ProcessRequest,
        /// and Execute reads it.
        /// </summary>
        private long[] m_elementIds;

        [McpServerTool(Name = "delete_elements", Title = "Delete Elements", ReadOnly = false)]
        [Description("Deletes elements in the model. " +
            "Note 1: Use this tool only when user explicitly asks for deleting elements (when they use words like 'delete' or 'remove'), do not use this tool in any other case, e.g. when user asks for 'hiding' or 'turning off' elements." +
            " Before calling this tool, you have to prompt the user for explicit confirmation that they actually want to proceed with the deletion operation, then wait for that confirmation. If you don't get the confirmation, then you don't call this tool by any means." +
            " Note 2: Deleting elements may result in errors and/or warnings in the model, and the user has to manage them. " +
            "Example of a simple prompt to call the tool (after getting the user's confirmation): " +
            "Delete elements with Ids 121, 122 and 123.")]
        public Dictionary<string, object> DeleteElements(
            [Description("Ids of the elements to delete.")]
            long[] elementIds)
        {
            // Null and empty arrays are rejected before any document access.
            if (elementIds == null || elementIds.Length == 0)
            {
                throw new McpException("No elements to delete.");
            }
            m_elementIds = elementIds;
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            if (uiApp.ActiveUIDocument == null)
            {
                throw new McpException("No active document has been found.");
            }
            Document doc = uiApp.ActiveUIDocument.Document;
            using (Transaction tx = new Transaction(doc, Properties.Resources.Transaction_DeleteElements))
            {
                tx.Start();

                try
                {
                    int deletedCount = 0;
                    List<string> failures = new List<string>();
                    foreach (long id in m_elementIds)
                    {
                        Element element = doc.GetElement(new ElementId(id));
                        if (element != null)
                        {
                            // This inner catch stops one undeletable element from aborting the
                            // batch: its message is recorded and the loop goes on, so the
                            // deletions that succeeded are still committed.
                            try
                            {
                                doc.Delete(element.Id);
                                deletedCount++;
                            }
                            catch (Exception ex)
                            {
                                failures.Add($"Element Id {id}: {ex.Message}");
                            }
                        }
                        else
                        {
                            // An id whose element no longer exists, including a repeated id whose
                            // element was already deleted earlier in the loop, counts as a failure
                            // but does not stop the loop.
                            failures.Add($"Element Id {id} not found.");
                        }
                    }

                    tx.Commit();

                    // The total is the number of ids requested, so missing or failed ids show up
                    // as a gap; for example, 3 ids with one not found give "Deleted 2 of 3
                    // elements.".
                    Dictionary<string, object> result = new Dictionary<string, object>
                    {
                        { "outcome", $"Deleted {deletedCount} of {m_elementIds.Length} elements." }
                    };

                    if (failures.Count > 0)
                    {
                        // Only the first five failure messages are returned and the rest become a
                        // count; for example, 8 failures give five messages and additionalFailures
                        // = 3.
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
                    // Reached only for errors outside the per-element catch, such as one thrown by
                    // Commit; every deletion is undone and a generic message replaces the original
                    // exception.
                    tx.RollBack();
                    throw new McpException("Failed to delete elements.");
                }
            }
        }
    }
}
