/*
 * Turns every LoadCombination of the held document into a dictionary of id, name, type and a
 * component list. Each component gives the id of the load case or combination it refers to, and
 * its factor. Unlike the load-case rows, these stay in collector order, unsorted.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.LCASUIClient.Interop
{
    /// <summary>
    /// The model's load combinations for the page: id, name, type and each component's case and factor.
    /// </summary>
    public class LoadCombinationsInitializer
    {
        private readonly Document _document;

        public LoadCombinationsInitializer(Document document)
        {
            _document = document;
        }

        public List<Dictionary<string, object>> GetLoadCombinationData()
        {
            // Values are objects, not strings, so that components can nest as a list and factor
            // stays a double. Ids use the invariant culture, and type is the enum member's name.
            return new FilteredElementCollector(_document).OfClass(typeof(LoadCombination)).Cast<LoadCombination>()
                .Select(combination => new Dictionary<string, object>
                {
                    ["_id"] = combination.Id.Value.ToString(CultureInfo.InvariantCulture),
                    ["name"] = combination.Name,
                    ["type"] = combination.Type.ToString(),
                    ["components"] = combination.GetComponents().Select(component => new Dictionary<string, object>
                    {
                        ["loadCaseId"] = component.LoadCaseOrCombinationId.Value.ToString(CultureInfo.InvariantCulture),
                        ["factor"] = component.Factor,
                    }).ToList(),
                }).ToList();
        }
    }
}
