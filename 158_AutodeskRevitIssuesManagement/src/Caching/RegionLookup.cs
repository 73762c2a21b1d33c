using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <inheritdoc cref="IRegionLookup" />
public class RegionLookup : IRegionLookup
{
    private readonly IForgeClient _proxy;

    /// <summary>
    /// Item constructor.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">Thrown if the parameter <paramref name="proxy"/> is <see langword="null"/>.</exception>
    /// <param name="proxy">The implementation of an <see cref="IForgeClient"/> to make communications between the Plugin and Autodesk Forge service.</param>
    public RegionLookup(IForgeClient proxy)
    {
        // Rejects a null client up front so a failure shows here instead of on the first lookup.
        Check.IsNotNull(proxy, nameof(proxy));

        _proxy = proxy;
    }

    /// <inheritdoc />
    public async Task<Region> GetResult(string arguments, CancellationToken ct)
    {
        // The token comes from the cache, which passes none, so this request is not cancelled by
        // individual callers.
        var response = await _proxy.GetRegion(arguments, ct).ConfigureAwait(false);
        return response;
    }

    /// <inheritdoc />
    public string GetCacheKey(string arguments)
    {
        // The account id itself is the key; two different accounts never share a cached region.
        return arguments;
    }
}
