/*
 * Clears the Mark parameter on elements of the active document. It selects them either by
 * case-insensitive category name or, when clearAll is set, by being an MEP element. The entry
 * method stores the category names (an empty array for null) and the flag, then calls
 * ProcessRequest; Execute reads them, so they must be set first. Execute visits every element
 * instance in one transaction, sets each qualifying writable Mark to an empty string, and commits
 * or rolls back as a whole.
 */
using Autodesk.Assistant.Tools.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Assistant.Tools.Tools.MEP
{
    /// <summary>
    /// Tool for bulk deleting MEP marks by category.
    /// </summary>
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = false, ForPublicServer = false)]
    public class BulkDeleteMEPMarksByCategoryTool : ToolBase
    {
        private string[] m_categories;
        private bool m_clearAll;

        public override string ToolName => "bulkDeleteMEPMarksByCategory";

        /// <summary>
        /// Deletes mark values from MEP content by categories (bulk operation).
        /// </summary>
        [McpServerTool(Name = "bulkDeleteMEPMarksByCategory", Title = "Bulk Delete MEP Marks by Category", ReadOnly = false)]
        [Description("Deletes mark values from MEP content by categories (bulk operation). Use this tool only when user explicitly asks for deleting MEP marks (when they use words like 'delete' or 'remove'), do not use this tool in any other case, e.g. when user asks for 'hiding' or 'turning off' MEP marks. Before calling this tool, you have to prompt the user for explicit confirmation that they actually want to proceed with the deletion operation, then wait for that confirmation. If you don't get the confirmation, then you don't call this tool by any means.")]
        public Dictionary<string, object> BulkDeleteMEPMarksByCategory(
            [Description("Array of MEP category names to process")] string[] mepCategories = null,
            [Description("If true, clears marks from all MEP elements regardless of category selection")] bool clearAll = false)
        {
            // Replacing null with an empty array lets ShouldProcessCategory loop without a null
            // check. With no names and clearAll false, nothing matches and the call still reports
            // success.
            m_categories = mepCategories ?? Array.Empty<string>();
            m_clearAll = clearAll;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                using (Transaction trans = new Transaction(doc, "Bulk Delete MEP Marks"))
                {
                    trans.Start();

                    try
                    {
                        // Every non-type element in the document is visited; the MEP element test
                        // and the category name filter decide which are cleared.
                        FilteredElementCollector collector = new FilteredElementCollector(doc).WhereElementIsNotElementType();
                        foreach (Element element in collector)
                        {
                            // clearAll bypasses the category name check but still limits the
                            // clearing to MEP elements.
                            if ((m_clearAll && IsMEPElement(element)) || (element.Category != null && ShouldProcessCategory(element.Category.Name)))
                            {
                                // A category name match alone qualifies, whether or not
                                // IsMEPElement would accept the element. Elements without this
                                // parameter, or where it is read-only, are skipped silently.
                                Parameter para = element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);

                                if (para != null && !para.IsReadOnly)
                                {
                                    // The mark is cleared by setting an empty string.
                                    para.Set(string.Empty);
                                }
                            }
                        }

                        // Committed once after the loop. Any exception in the loop rolls back
                        // every mark cleared so far.
                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.RollBack();
                        throw new Exception($"Failed to bulk delete MEP marks: {ex.Message}");
                    }
                }

                // The result reports success without a count of cleared elements.
                return new Dictionary<string, object> { { "status", "Success" } };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }

        private static bool IsMEPElement(Element element)
        {
            // Any MEPCurve (ducts, pipes, cable trays, conduits) and any fabrication part is
            // accepted directly.
            if (element is MEPCurve || element is FabricationPart)
            {
                return true;
            }
            FamilyInstance instance = element as FamilyInstance;
            // Other family instances count only when they have an MEP model with a connector
            // manager.
            return instance != null && instance.MEPModel != null && instance.MEPModel.ConnectorManager != null;
        }

        private bool ShouldProcessCategory(string categoryName)
        {
            foreach (string category in m_categories)
            {
                // Ordinal, case-insensitive comparison, so "ducts" matches "Ducts". The whole list
                // is scanned again for every element.
                if (string.Equals(category, categoryName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
