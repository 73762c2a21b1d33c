using System;
using System.Collections.Generic;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataConverter.ComponentFilters;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// Factory for creating component filters.
    /// </summary>
    public static class ComponentFilter
    {
        /// <summary>
        /// Creates a filter that allows everything except what is in the block list. If the block list is empty
        /// the filter allows components.
        /// </summary>
        /// <returns></returns>
        public static IComponentProviderFilter CreateAllowAll() => new AllowAllComponentFilter();

        /// <summary>
        /// Creates a filter that blocks everything except what is in the allow list. If the allow list is empty
        /// it blocks all components.
        /// </summary>
        /// <param name="allowedComponentTypeIds">List of component type ids to allow.</param>
        /// <returns></returns>
        public static IComponentProviderFilter CreateAllowList(IEnumerable<string> allowedComponentTypeIds)
        {
            // Null is refused but an empty list is accepted, and per the summary an empty list
            // blocks all components.
            if (allowedComponentTypeIds == null)
            {
                throw new ArgumentException("Allowed types cannot be null.", nameof(allowedComponentTypeIds));
            }

            return new AllowListFilter(allowedComponentTypeIds);
        }
    }
}
