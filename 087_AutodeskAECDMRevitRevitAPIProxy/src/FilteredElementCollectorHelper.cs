/*
 * Builds Revit element filters for collecting a document's elements. The static filter it produces
 * accepts both instances and types, and drops any element whose category is in the list from
 * ExcludedBuiltinCategories.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Data;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    using Autodesk.Revit.DB;
    using System;

    internal class FilteredElementCollectorHelper
    {
        private readonly Document _document;

        internal FilteredElementCollectorHelper(Document document)
        {
            this._document = document ?? throw new ArgumentNullException(nameof(document));
        }

        public static ElementFilter InitializeFilterForElementsExcludingCategories()
        {
            var excludedBuiltinCategories = ExcludedBuiltinCategories.GetExcludedBuiltinCategories();
            // inverted: true turns the category filter into an exclusion, so it passes elements
            // outside the listed categories.
            var categoryFilters = new ElementMulticategoryFilter(excludedBuiltinCategories, inverted: true);
            var includeElementInstancesAndTypesFilter = InitializeFilterWithAllElements();
            // Both conditions must hold, so the result is every element outside the excluded
            // categories.
            return new LogicalAndFilter(includeElementInstancesAndTypesFilter, categoryFilters);
        }

        private static ElementFilter InitializeFilterWithAllElements()
        {
            // instances from all categories
            ElementIsElementTypeFilter excludeTypes = new(inverted: true);
            // types from all categories
            ElementIsElementTypeFilter includeTypes = new();
            // Non-types OR types covers every element, so this side of the AND above always
            // passes.
            return new LogicalOrFilter(excludeTypes, includeTypes);
        }
    }
}
