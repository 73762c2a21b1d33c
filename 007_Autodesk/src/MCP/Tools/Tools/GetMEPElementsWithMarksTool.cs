/*
 * Reports every non-type element in the active document whose Mark parameter holds non-blank text,
 * optionally limited to a list of category names. GetMEPElementsWithMarks stores the names in a
 * field and calls ProcessRequest. Execute scans all element instances and filters them by category
 * through ShouldInclude. It returns Id, category name and mark, serialized under elements.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools
{
    [McpServerToolType]
    public class GetMEPElementsWithMarksTool : ToolBase
    {
        /// <summary>
        /// An empty array means no category filter; after GetMEPElementsWithMarks runs it is never
        /// null.
        /// </summary>
        private string[] categories;

        public override string ToolName => "get_mep_elements_with_marks";

        [McpServerTool(Name = "get_mep_elements_with_marks", ReadOnly = true)]
        [Description("Gets all MEP elements that currently have mark values for inspection before deletion.")]
        public Dictionary<string, object> GetMEPElementsWithMarks(string[] mepCategories = null)
        {
            // Null becomes an empty array, which turns category filtering off rather than matching
            // nothing.
            this.categories = mepCategories ?? new string[0];
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var elementsArray = new JArray();

            // Without category names, the scan covers every element instance in the document, not
            // only MEP ones.
            var collector = new FilteredElementCollector(doc)
                .WhereElementIsNotElementType();

            foreach (Element elem in collector)
            {
                var category = elem.Category;
                // Elements without a category are always skipped, even when no filter is set.
                if (category != null)
                {
                    if (categories.Length == 0 || ShouldInclude(category.Name))
                    {
                        var markParam = elem.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
                        // Elements lacking the parameter, or whose mark is null, empty or
                        // whitespace, are left out.
                        if (markParam != null && !string.IsNullOrWhiteSpace(markParam.AsString()))
                        {
                            elementsArray.Add(new JObject
                            {
                                { "Id", elem.Id.Value },
                                { "Category", category.Name },
                                { "Mark", markParam.AsString() }
                            });
                        }
                    }
                }
            }

            return new Dictionary<string, object>
            {
                { "elements", JsonConvert.SerializeObject(elementsArray) }
            };
        }

        /// <summary>
        /// Case-insensitive linear match of a category name against the requested list; for example
        /// "ducts" matches a category named "Ducts".
        /// </summary>
        private bool ShouldInclude(string name)
        {
            foreach (var cat in categories)
            {
                if (string.Equals(cat, name, System.StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            // No requested name matched, so the element is excluded.
            return false;
        }
    }
}
