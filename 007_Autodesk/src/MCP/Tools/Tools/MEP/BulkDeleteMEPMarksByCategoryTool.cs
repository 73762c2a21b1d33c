/*
 * Clears the Mark parameter on model elements in one transaction. An element is chosen either
 * because clearAll is set and it counts as MEP, or because its category name matches one of the
 * requested names. The tool method stores the request and calls ProcessRequest; Execute reads the
 * stored fields. Any exception rolls back every change, so the document keeps either all the
 * cleared marks or none of them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.ComponentModel;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools.MEP;

[McpServerToolType]
[RevitMCPTool(ForPrivateServer = false, ForPublicServer = false)]
public class BulkDeleteMEPMarksByCategoryTool : ToolBase
{
    private string[] m_categories;
    private bool m_clearAll;

    public override string ToolName => "bulk_delete_mep_marks_by_category";

    [McpServerTool(
        Name = "bulk_delete_mep_marks_by_category",
        Title = "Bulk Delete MEP Marks by Category",
        ReadOnly = false
    )]
    [Description("Deletes mark values from MEP content by categories (bulk operation). Use this tool only when user explicitly asks for deleting MEP marks (when they use words like 'delete' or 'remove'), do not use this tool in any other case, e.g. when user asks for 'hiding' or 'turning off' MEP marks. Before calling this tool, you have to prompt the user for explicit confirmation that they actually want to proceed with the deletion operation, then wait for that confirmation. If you don't get the confirmation, then you don't call this tool by any means.")]
    public Dictionary<string, object> BulkDeleteMEPMarksByCategory(
        [Description("Array of MEP category names to process")] string[] mepCategories = null,
        [Description("If true, clears marks from all MEP elements regardless of category selection")] bool clearAll = false)
    {
        // A null category list becomes empty, so with clearAll false no element matches and the
        // tool only reports success.
        m_categories = mepCategories ?? System.Array.Empty<string>();
        m_clearAll = clearAll;
        return ProcessRequest();
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp)
    {
        var doc = uiApp.ActiveUIDocument.Document;

        using (var trans = new Transaction(doc, Properties.Resources.Transaction_BulkDeleteMEPMarks))
        {
            trans.Start();
            try
            {
                // Scans every non-type element in the document, not only MEP ones; the category
                // test below is what limits the scope.
                var collector = new FilteredElementCollector(doc)
                    .WhereElementIsNotElementType();

                foreach (var element in collector)
                {
                    // clearAll clears the Mark of every MEP element that has a writable one.
                    bool shouldProcess = m_clearAll && IsMEPElement(element);

                    // The category match is also tried when clearAll is set but the element is not
                    // MEP, so requested categories are still honored in that case.
                    if (!shouldProcess && element.Category != null)
                    {
                        shouldProcess = ShouldProcessCategory(element.Category.Name);
                    }

                    if (shouldProcess)
                    {
                        // Delete mark values from the element
                        var mark = element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
                        // Elements without a Mark or with a read-only Mark are passed over without
                        // an error.
                        if (mark != null && !mark.IsReadOnly)
                        {
                            mark.Set(string.Empty);
                        }
                    }
                }

                trans.Commit();
            }
            catch (Exception ex)
            {
                trans.RollBack();
                throw new McpException("Failed to bulk delete MEP marks: " + ex.Message);
            }
        }
        // The result carries only a status and does not report how many marks were cleared.
        return new Dictionary<string, object>
        {
            { "status", "Success" }
        };
    }

    /// <summary>
    /// Counts as MEP any MEPCurve, any FabricationPart, or a family instance whose MEPModel exposes
    /// a ConnectorManager.
    /// </summary>
    private static bool IsMEPElement(Element element)
    {
        return element is MEPCurve
            || element is FabricationPart
            || (element is FamilyInstance fi && fi.MEPModel?.ConnectorManager != null);
    }

    /// <summary>
    /// The match is exact apart from case: "ducts" matches a category named "Ducts", but "Duct"
    /// does not.
    /// </summary>
    private bool ShouldProcessCategory(string categoryName)
    {
        foreach (var cat in m_categories)
        {
            if (string.Equals(cat, categoryName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        return false;
    }
}
