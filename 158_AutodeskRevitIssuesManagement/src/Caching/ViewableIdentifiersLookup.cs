/*
 * Fetches the viewable identifiers of a single version by sending the Forge client a one-URN
 * batch, and builds the cache key from project ID and version URN.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <inheritdoc cref="IViewableIdentifiersLookup" />
public class ViewableIdentifiersLookup : IViewableIdentifiersLookup
{
    /// <summary>
    /// Item constructor
    /// </summary>
    /// <param name="proxy"></param>
    /// <exception cref="System.ArgumentNullException">Thrown if either parameters <paramref name="proxy"/> are <see langword="null"/>.</exception>
    public ViewableIdentifiersLookup(IForgeClient proxy)
    {
        Check.IsNotNull(proxy, nameof(proxy));
        _proxy = proxy;
    }

    /// <inheritdoc />
    public async Task<IReadOnlyCollection<ViewableIdentifier>> GetResult(ViewableIdentifiersLookupArgs arguments, CancellationToken ct)
    {
        Check.IsNotNull(arguments, nameof(arguments));

        // The client takes a collection of URNs; only this version's URN is sent.
        var response = await _proxy.GetViewableIdentifiers(arguments.ProjectId, new[] { arguments.VersionUrn }, ct).ConfigureAwait(false);
        // Single throws unless the reply holds exactly one entry, so an empty or multi-entry reply
        // faults the task and the cache builds a new fetch on the next call.
        return response.Single().Value;
    }

    /// <inheritdoc />
    public string GetCacheKey(ViewableIdentifiersLookupArgs arguments)
    {
        Check.IsNotNull(arguments, nameof(arguments));

        // Example: project GUID g and URN "u1" give the key "g-u1"; unlike the transforms key, the
        // project is part of it.
        return $"{arguments.ProjectId}-{arguments.VersionUrn}";
    }

    private readonly IForgeClient _proxy;
}
