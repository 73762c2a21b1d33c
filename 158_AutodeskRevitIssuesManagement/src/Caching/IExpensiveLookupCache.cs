using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Caching
{
    /// <summary>
    /// Interface for a cache of responses from slow operations at a a domain-specific level, for example Forge API calls.
    /// </summary>
    /// <typeparam name="TArgs">The type of the arguments to the slow operation and cache lookup.</typeparam>
    /// <typeparam name="TResponse">The type of the lookup result.</typeparam>
    public interface IExpensiveLookupCache<TArgs, TResponse>
    {
        /// <summary>
        /// Returns a cached result for the key built by impl, calling impl only when nothing is
        /// cached.
        /// </summary>
        Task<TResponse> GetCachedResponse(
            IExpensiveLookup<TArgs, TResponse> impl,
            TArgs arguments,
            CancellationToken ct);
    }
}
