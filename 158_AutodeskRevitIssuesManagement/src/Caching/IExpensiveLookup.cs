/*
 * Pairs a slow asynchronous lookup with the string key that its arguments are cached under.
 */
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Caching
{
    public interface IExpensiveLookup<in TArgs, TResponse>
    {
        Task<TResponse> GetResult(TArgs arguments, CancellationToken ct);
        string GetCacheKey(TArgs arguments);
    }
}
