/*
 * Fetches the region for an account asynchronously; the region may be null.
 */
using Autodesk.Revit.Issues.Management.Forge.Entities;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Caching
{
    public interface IRegionCache
    {
        Task<Region?> GetRegion(string accountId, CancellationToken ct);
    }
}
