/*
 * Admits an entity provider only when its feature id is in a set fixed at construction, matched
 * exactly, and rejects a null provider.
 */
using System;
using System.Collections.Generic;

using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataConverter.ComponentFilters;

internal sealed class AllowListEntityFilter : IEntityProviderFilter
{
    private readonly HashSet<string> _allowedFeatureIds;

    public AllowListEntityFilter(IEnumerable<string> allowedFeatureIds)
    {
        if (allowedFeatureIds == null)
            throw new ArgumentNullException(nameof(allowedFeatureIds));

        // With ordinal comparison "Wall" and "wall" count as different ids, and duplicate ids in
        // the input collapse into one entry.
        _allowedFeatureIds = new HashSet<string>(allowedFeatureIds, StringComparer.Ordinal);
    }

    public bool IsAllowed<TSource>(IEntityProvider<TSource> provider)
    {
        if (provider == null)
            return false;

        return _allowedFeatureIds.Contains(provider.GetFeatureId());
    }
}
