/*
 * Clears the Mark parameter on a caller-supplied list of elements inside one Revit transaction.
 * The tool method stores the ids in a field and returns ProcessRequest's result, and Execute reads
 * that field. Execute blanks each writable Mark, then commits all changes together, or rolls back
 * all of them if any step throws. Failures are returned through HandleError rather than thrown to
 * the caller.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools
{
    /// <summary>
    /// Tool for deleting MEP mark values from elements.
    /// </summary>
    [McpServerToolType]
    public class DeleteMEPMarkValuesTool : ToolBase
    {
        long[] m_elementIds;

        public override string ToolName => "deleteMEPMarkValues";

        /// <summary>
        /// Deletes mark values from specified MEP elements.
        /// </summary>
        /// <param name="elementIds">Array of element IDs to clear marks from.</param>
        [McpServerTool(Name = "deleteMEPMarkValues")]
        [Description("Deletes mark values from specific MEP elements by their IDs.")]
        public Dictionary<string, object> DeleteMEPMarkValues(
            [Description("Array of element IDs to clear marks from")]
            long[] elementIds)
        {
            // A null argument becomes an empty array, so Execute loops zero times, commits an
            // empty transaction and still reports Success.
            m_elementIds = elementIds ?? [];
            return ProcessRequest();
        }

        /// <summary>
        /// Executes the delete MEP mark values operation in Revit.
        /// </summary>
        /// <param name="uiApp">The Revit UI application.</param>
        /// <returns>A dictionary containing the result status.</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                using (Transaction trans = new Transaction(doc, "Delete MEP Mark Values"))
                {
                    trans.Start();

                    try
                    {
                        // Ids that resolve to no element, elements without a Mark parameter, and
                        // read-only Marks are skipped silently. The element's category is not
                        // checked, so any element with a Mark is cleared.
                        foreach (long id in m_elementIds)
                        {
                            Element element = doc.GetElement(new ElementId(id));
                            if (element != null)
                            {
                                Parameter markParam = element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
                                if (markParam != null && !markParam.IsReadOnly)
                                {
                                    markParam.Set(string.Empty);
                                }
                            }
                        }

                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        trans.RollBack();
                        // The outer catch wraps this message again, giving for example "An error
                        // occurred: Failed to delete MEP mark values: <inner message>".
                        throw new Exception($"Failed to delete MEP mark values: {ex.Message}");
                    }
                }

                return new Dictionary<string, object>
                {
                    { "status", "Success" }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
