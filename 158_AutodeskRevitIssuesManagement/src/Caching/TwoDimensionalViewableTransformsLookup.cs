/*
 * Does the uncached fetch of 2D viewable transforms through the Forge client and supplies the key
 * under which the expensive-lookup cache stores each result.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <inheritdoc cref="ITwoDimensionalViewableTransformsLookup" />
public class TwoDimensionalViewableTransformsLookup : ITwoDimensionalViewableTransformsLookup
{
    /// <summary>
    /// Item constructor
    /// </summary>
    /// <param name="proxy"></param>
    /// <exception cref="System.ArgumentNullException">Thrown if either parameter <paramref name="proxy"/> is <see langword="null"/>.</exception>
    public TwoDimensionalViewableTransformsLookup(IForgeClient proxy)
    {
        Check.IsNotNull(proxy, nameof(proxy));

        _proxy = proxy;
    }

    /// <inheritdoc />
    public async Task<TwoDimensionalViewableTransforms> GetResult(TwoDimensionalViewableTransformsLookupArgs arguments, CancellationToken ct)
    {
        Check.IsNotNull(arguments, nameof(arguments));

        // The cache passes CancellationToken.None here, so once started, a fetch is never
        // cancelled by a waiting caller.
        var response = await _proxy.GetTwoDimensionalViewableTransforms(arguments.ProjectId, arguments.VersionUrn, arguments.ViewableId, ct).ConfigureAwait(false);
        return response;
    }

    /// <inheritdoc />
    public string GetCacheKey(TwoDimensionalViewableTransformsLookupArgs arguments)
    {
        Check.IsNotNull(arguments, nameof(arguments));

        // Example: version URN "u1" and viewable "v2" give the key "u1-v2" whatever the project
        // ID.
        return $"{arguments.VersionUrn}-{arguments.ViewableId}";
    }

    /// <summary>
    /// Set once in the constructor, which rejects null.
    /// </summary>
    private readonly IForgeClient _proxy;
}
