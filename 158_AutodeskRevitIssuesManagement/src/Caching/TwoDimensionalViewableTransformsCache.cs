/*
 * Gets the 2D transforms of a viewable within a version by packing the identifiers into lookup
 * arguments and sharing one cached fetch per version URN and viewable ID.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <inheritdoc cref="ITwoDimensionalViewableTransformsCache" />
public class TwoDimensionalViewableTransformsCache(
    IExpensiveLookupCache<TwoDimensionalViewableTransformsLookupArgs, TwoDimensionalViewableTransforms> httpCache,
    ITwoDimensionalViewableTransformsLookup lookup)
    : ITwoDimensionalViewableTransformsCache
{
    /// <inheritdoc />
    public async Task<TwoDimensionalViewableTransforms> GetTwoDimensionalViewableTransforms(Guid projectId, string versionUrn, string viewableId, CancellationToken ct)
    {
        // Throws before any cache access if projectId is Guid.Empty or either string is null.
        var args = new TwoDimensionalViewableTransformsLookupArgs(projectId, versionUrn, viewableId);
        // Project ID is not in the key, so it does not split cache entries.
        var response = await httpCache.GetCachedResponse(lookup, args, ct).ConfigureAwait(false);
        return response;
    }
}
