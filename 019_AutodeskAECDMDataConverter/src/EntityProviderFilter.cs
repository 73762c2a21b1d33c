#nullable enable
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataConverter.ComponentFilters;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System;
using System.Collections.Generic;

namespace Autodesk.AECDM.DataConverter
{
    /// <summary>
    /// Factory for creating entity provider filters.
    /// </summary>
    public static class EntityProviderFilter
    {
        /// <summary>
        /// Creates a filter that allows all entities
        /// </summary>
        /// <returns>The allow all entity filter</returns>
        public static IEntityProviderFilter CreateAllowAll() => new AllowAllEntityFilter();

        /// <summary>
        /// Creates a filter that blocks everything except what is in the allow list.
        /// </summary>
        /// <param name="allowedFeatureIds">List of entity feature ids to allow.</param>
        /// <returns></returns>
        public static IEntityProviderFilter CreateAllowList(IEnumerable<string>? allowedFeatureIds)
        {
            // Unlike the component filter factory, a null list here throws ArgumentNullException.
            if (allowedFeatureIds == null)
            {
                throw new ArgumentNullException(nameof(allowedFeatureIds));
            }

            return new AllowListEntityFilter(allowedFeatureIds);
        }
    }
}
