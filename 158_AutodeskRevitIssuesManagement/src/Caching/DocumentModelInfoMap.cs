using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Issues.Management.ModelProvision;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <inheritdoc cref="IDocumentModelInfoMap" />
public class DocumentModelInfoMap(IModelInfoLoadingSequencer sequencer) : IDocumentModelInfoMap
{
    private readonly IModelInfoLoadingSequencer _sequencer = Ensure.IsNotNull(sequencer, nameof(sequencer));
    /// <summary>
    /// Lazy ensures concurrent callers for the same hash share one load instead of each starting
    /// its own.
    /// </summary>
    private readonly ConcurrentDictionary<int, Lazy<Task<IssueModelProps>>> _cache = new ();

    /// <inheritdoc />
    public Task<IssueModelProps> GetInfo(int documentHash, CancellationToken cancellationToken = default)
    {
        // The token of the first caller for a hash is captured into the load; later callers'
        // tokens are ignored, and a cancelled or failed task is dropped so a later caller loads again.
        var lazyInfoTask = _cache.GetOrAdd(documentHash, hash =>
            new Lazy<Task<IssueModelProps>>(() => _sequencer.LoadInfo(hash, cancellationToken)));

        var infoTask = lazyInfoTask.Value;
        infoTask.ContinueWith(
            _ => _cache.TryRemove(new KeyValuePair<int, Lazy<Task<IssueModelProps>>>(documentHash, lazyInfoTask)),
            CancellationToken.None,
            TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
            TaskScheduler.Default);

        return infoTask;
    }

    /// <inheritdoc />
    public void Remove(int documentHash)
    {
        _cache.TryRemove(documentHash, out _);
    }
}
