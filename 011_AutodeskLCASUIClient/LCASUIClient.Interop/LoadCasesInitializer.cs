/*
 * Collects every LoadCase element of the held document into string dictionaries keyed "_id",
 * "name" and "number", ordered by load-case number, for the page's grid.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.LCASUIClient.Interop
{
    /// <summary>
    /// The model's load cases as the page's grid rows ("_id", "name", "number").
    /// </summary>
    public class LoadCasesInitializer
    {
        private readonly Document _document;

        public LoadCasesInitializer(Document document)
        {
            _document = document;
        }

        public List<Dictionary<string, string>> GetLoadCaseData()
        {
            // Ids and numbers use the invariant culture, so the page gets plain digits in any host
            // locale. OrderBy is stable, so cases that share a number keep the collector's order.
            return new FilteredElementCollector(_document).OfClass(typeof(LoadCase)).Cast<LoadCase>()
                .OrderBy(loadCase => loadCase.Number)
                .Select(loadCase => new Dictionary<string, string>
                {
                    ["_id"] = loadCase.Id.Value.ToString(CultureInfo.InvariantCulture),
                    ["name"] = loadCase.Name,
                    ["number"] = loadCase.Number.ToString(CultureInfo.InvariantCulture),
                }).ToList();
        }
    }
}
