/*
 * Gets the viewable identifiers of one version of a project, creating lookup arguments on each
 * call and serving them from the shared cache keyed by project ID and version URN.
 */
using Autodesk.Revit.Issues.Management.Forge.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <inheritdoc cref="IViewableIdentifiersCache" />
public class ViewableIdentifiersCache(IExpensiveLookupCache<ViewableIdentifiersLookupArgs, IReadOnlyCollection<ViewableIdentifier>> httpCache, IViewableIdentifiersLookup lookup)
    : IViewableIdentifiersCache
{
    /// <inheritdoc />
    public async Task<IReadOnlyCollection<ViewableIdentifier>> GetViewableIdentifiers(Guid projectId, string versionUrn, CancellationToken ct)
    {
        // A fetch that faulted or was cancelled is replaced on the next call instead of being
        // returned again.
        var response = await httpCache.GetCachedResponse(lookup, new ViewableIdentifiersLookupArgs(projectId, versionUrn), ct).ConfigureAwait(false);
        return response;
    }
}
