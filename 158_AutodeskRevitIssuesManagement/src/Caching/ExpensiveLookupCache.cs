using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Nito.AsyncEx;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <inheritdoc cref="Caching.IExpensiveLookupCache{TArgs,TResponse}" />
public class ExpensiveLookupCache<TArgs, TResponse> : IExpensiveLookupCache<TArgs, TResponse>
{
    /// <inheritdoc />
    public async Task<TResponse> GetCachedResponse(IExpensiveLookup<TArgs, TResponse> impl, TArgs arguments, CancellationToken ct)
    {
        Check.IsNotNull(impl, nameof(impl));
        Check.IsNotNull(arguments, nameof(arguments));

        var key = impl.GetCacheKey(arguments);

        // This is used to cancel waiting for the cache to return a result.
        var cancelThisCall = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        // Disposing the registration on return stops a later cancellation from touching this
        // call's completion source.
        await using var unregisterCancel = ct.Register(
            callback: () => cancelThisCall.TrySetCanceled());

        // N.B.: There's a miniscule race condition here. The lazy gets created, then before it can be used, the call cancels.
        // Maybe not a big deal; subsequent calls with the same key will use the lazy value. However, if the operation is
        // aborted because we're using the lazy value elsewhere (deleting the document for example), then the subsequent
        // code will execute quickly against disappearing data.
        var lazy = _cache.AddOrUpdate(key,
            _ => new AsyncLazy<TResponse>(async () => await impl.GetResult(arguments, CancellationToken.None).ConfigureAwait(false)),
            (_, oldValue) => oldValue.Task.IsFaulted || oldValue.Task.IsCanceled
                ? new AsyncLazy<TResponse>(async () => await impl.GetResult(arguments, CancellationToken.None).ConfigureAwait(false))
                : oldValue);

        // Waits for whichever finishes first; if the caller cancelled, awaiting the winner throws
        // OperationCanceledException while the shared lookup keeps running.
        var task = await Task.WhenAny(lazy.Task, cancelThisCall.Task).ConfigureAwait(false);
        await task.ConfigureAwait(false);

        // Only reached when the lookup finished first, so this returns its result or rethrows its
        // failure.
        var response = await lazy.Task.ConfigureAwait(false);
        return response;
    }

    private readonly ConcurrentDictionary<string, AsyncLazy<TResponse>> _cache = new ();
}
