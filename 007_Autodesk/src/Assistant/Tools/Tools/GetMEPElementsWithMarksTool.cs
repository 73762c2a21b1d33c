/*
 * Reports every non-type element that carries a non-blank Mark as a JSON array of id, category
 * name and mark under "elements", optionally limited to a set of category names. The tool method
 * stores the category names in a field. Execute walks all element instances, applies the category
 * test through ShouldInclude, and reads the Mark parameter of each element that passes.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Assistant.Tools.Tools
{
    /// <summary>
    /// Tool for getting MEP elements that have mark values.
    /// </summary>
    [McpServerToolType]
    public class GetMEPElementsWithMarksTool : ToolBase
    {
        string[] m_categories = Array.Empty<string>();

        public override string ToolName => "getMEPElementsWithMarks";

        /// <summary>
        /// Gets MEP elements with mark values.
        /// </summary>
        /// <param name="mepCategories">Categories to filter (ducts, pipes, electrical).</param>
        [McpServerTool(Name = "getMEPElementsWithMarks", ReadOnly = true)]
        [Description("Gets all MEP elements that currently have mark values for inspection before deletion.")]
        public Dictionary<string, object> GetMEPElementsWithMarks(string[] mepCategories = null!)
        {
            // A null or empty list turns category filtering off, so elements of any category that
            // have a Mark are returned, MEP or not.
            m_categories = mepCategories ?? Array.Empty<string>();
            return ProcessRequest();
        }

        /// <summary>
        /// Executes the get MEP elements with marks operation in Revit.
        /// </summary>
        /// <param name="uiApp">The Revit UI application.</param>
        /// <returns>A dictionary containing the elements JSON string.</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;

                JArray elements = new JArray();
                FilteredElementCollector collector = new FilteredElementCollector(doc).WhereElementIsNotElementType();

                foreach (Element element in collector)
                {
                    // Elements with no category are always skipped, whether or not a filter is
                    // given.
                    if (element.Category != null && (m_categories.Length == 0 || ShouldInclude(element.Category.Name)))
                    {
                        Parameter markParam = element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
                        // Marks that are null, empty or whitespace-only are left out, so an
                        // element whose Mark is " " does not appear.
                        if (markParam != null && !string.IsNullOrWhiteSpace(markParam.AsString()))
                        {
                            elements.Add(new JObject
                            {
                                { "Id", element.Id.Value },
                                { "Category", element.Category.Name },
                                { "Mark", markParam.AsString() }
                            });
                        }
                    }
                }

                return new Dictionary<string, object>
                {
                    { "elements", JsonConvert.SerializeObject(elements) }
                };
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }

        /// <summary>
        /// Compares the category name with each requested name ignoring case and stops at the first
        /// match, so a request for "ducts" includes elements in the "Ducts" category. Names must
        /// match in full, so "duct" does not match "Ducts".
        /// </summary>
        private bool ShouldInclude(string name)
        {
            foreach (string cat in m_categories)
            {
                if (string.Equals(cat, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
