/*
 * Gets an account's region through the shared lookup cache, so each account ID is fetched once and
 * reused until that fetch fails or is cancelled.
 */
using Autodesk.Revit.Issues.Management.Forge.Entities;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Caching
{
    /// <inheritdoc cref="IRegionCache" />
    public class RegionCache(IExpensiveLookupCache<string, Region> httpCache, IRegionLookup regionLookup) : IRegionCache
    {
        /// <inheritdoc />
        public async Task<Region> GetRegion(string accountId, CancellationToken ct)
        {
            // Cancelling ct ends only this caller's wait, not the shared fetch.
            var response = await httpCache.GetCachedResponse(regionLookup, accountId, ct).ConfigureAwait(false);
            return response;
        }
    }
}
