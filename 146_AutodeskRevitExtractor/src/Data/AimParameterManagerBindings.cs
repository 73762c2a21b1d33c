/*
 * Maps a parameter type id to the service's category bindings by scanning the whole document once.
 * The first call records, for each parameter type id, the built-in category type ids of the
 * elements that carry it, and later calls reuse that cache. Category ids without an entry in
 * CategoryBindings are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.RevitExtractor.Data
{
    internal partial class AimParameterManager
    {
        /// <summary>
        /// The service's category bindings of the categories whose elements carry the parameter;
        /// null when there are none.
        /// </summary>
        private IList<string> GetCategoryBindingIdList(string parameterTypeId)
        {
            if (string.IsNullOrEmpty(parameterTypeId))
            {
                return null;
            }

            // The cache is built lazily on the first call with a non-empty id; while the field
            // stays set, later calls skip the element scan.
            if (_parameterCategories == null)
            {
                _parameterCategories = new Dictionary<string, List<string>>();
                foreach (Element element in new FilteredElementCollector(_document))
                {
                    var category = element.Category;
                    // Elements without a built-in category add nothing, so their parameters never
                    // lead to bindings.
                    if (category == null || category.BuiltInCategory == BuiltInCategory.INVALID)
                    {
                        continue;
                    }

                    var categoryTypeId = Category.GetBuiltInCategoryTypeId(category.BuiltInCategory).TypeId;
                    foreach (Parameter parameter in element.GetOrderedParameters())
                    {
                        // Only parameters whose definition is an InternalDefinition with a
                        // non-empty type id are recorded.
                        var typeId = (parameter.Definition as InternalDefinition)?.GetTypeId()?.TypeId;
                        if (string.IsNullOrEmpty(typeId))
                        {
                            continue;
                        }

                        if (!_parameterCategories.TryGetValue(typeId, out var categories))
                        {
                            _parameterCategories[typeId] = categories = new List<string>();
                        }

                        // Each category is kept once per parameter: ten walls carrying the same
                        // parameter add the wall category a single time.
                        if (!categories.Contains(categoryTypeId))
                        {
                            categories.Add(categoryTypeId);
                        }
                    }
                }
            }

            if (!_parameterCategories.TryGetValue(parameterTypeId, out var ids))
            {
                return null;
            }

            var bindings = ids.Where(id => _service.CategoryBindings.ContainsKey(id)).Select(id => _service.CategoryBindings[id]).ToList();
            // An empty result becomes null, so callers get null both for unknown parameters and
            // for parameters with no bound category.
            return bindings.Count > 0 ? bindings : null;
        }
    }
}
