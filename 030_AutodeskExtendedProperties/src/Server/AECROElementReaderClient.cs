/*
 * Fetches every element of a lineage from the AEC repository through a three-stage pipeline. One
 * pager lists ids page by page into a bounded id channel. One batcher groups up to 100 of them,
 * waiting at most 50 ms, into dictionaries on a batch channel. Three fetchers batch-get those ids
 * and collect the elements in a concurrent bag. A shared in-flight counter rises on each enqueue
 * and falls as batches finish; when it reaches zero after paging has ended, both channels are
 * completed so the workers exit. Fatal errors cancel the shared token source, which stops every
 * worker.
 */
using Autodesk.ExtendedProperties.Model;
using Autodesk.AecRepository.Elements.Generated.Client.Internal;
using Autodesk.AecRepository.Elements.Generated.Entities;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Diagnostics;
using System.Net;
using System.Threading.Channels;

namespace Autodesk.ExtendedProperties.Server;

internal sealed class AECROElementReaderClient
{
    private LocationData m_locationData;
    private CancellationTokenSource m_tokenSource;

    private const int s_nBatchConsumers = 3;
    /// <summary>
    /// Taken from the shared source, so a cancellation requested by any worker is seen by all of
    /// them.
    /// </summary>
    private readonly CancellationToken m_token;
    /// <summary>
    /// Number of ids written to the id channel and not yet marked done; requeued ids are counted
    /// again.
    /// </summary>
    private readonly AtomicCounter m_idsBeingProcessed;
    /// <summary>
    /// Becomes 1 once the pager finishes, and only then may a zero in-flight count complete the
    /// channels.
    /// </summary>
    private readonly AtomicCounter m_pagingDone;
    private readonly Channel<AECDMId> m_idChannel;
    private readonly Channel<Dictionary<string,AECDMId>> m_batchChannel;
    private readonly ConcurrentBag<Model.Element> m_elements;

    public AECROElementReaderClient(LocationData m_locationData, CancellationTokenSource m_tokenSource)
    {
        this.m_locationData = m_locationData;
        this.m_tokenSource = m_tokenSource;
        m_token = this.m_tokenSource.Token;

        m_idsBeingProcessed = new();
        m_pagingDone = new();
        m_idChannel = CreateIdChannel();
        m_batchChannel = CreateBatchIdChannel();
        m_elements = [];
    }


    /// <summary>
    /// Runs one pager, one batcher and three fetchers together. An exception the classifier deems
    /// fatal yields an empty collection; any other exception propagates.
    /// </summary>
    internal async Task<IElementCollection> GetElementsAsync()
    {
        var tasks = new List<Task>(2)
        {
            ListElementsWorkerAsync(),
            BatchIdsWorkerAsync()
        };
        for (int i = 0; i < s_nBatchConsumers; ++i)
        {
            tasks.Add(ReadElementsWorkerAsync());
        }
        try
        {
            await Task.WhenAll(tasks);
        }
        catch (Exception e) when (FatalErrorClassifier.IsFatal(e))
        {
            return new EmptyElementCollection();
        }

        return new ElementCollection(m_elements);
    }

    private async Task ListElementsWorkerAsync()
    {
        try
        {
            // The next page request is started before the current page's ids are enqueued, so the
            // network fetch overlaps the possibly blocking channel writes.
            var listTask = ListElementsOnePageAsync();
            do
            {
                m_token.ThrowIfCancellationRequested();
                var result = await listTask;
                var cursor = result.Pagination?.NextCursorState;
                // An empty or whitespace cursor means this was the last page.
                listTask = !string.IsNullOrWhiteSpace(cursor) ? ListElementsOnePageAsync(cursor) : null;
                await EnqueueListElementsResponseAsync(result);
            } while (listTask != null);
        }
        catch (Exception e) when (FatalErrorClassifier.IsFatal(e))
        {
            RequestCancellationAndThrow();
        }
        catch
        {
            RequestCancellation();
            throw;
        }
        finally
        {
            // Runs even on failure, so the channels can still complete and the other workers stop.
            FinishListElementsPaging();
        }
    }

    private Task<PagedElementsResponseV4> ListElementsOnePageAsync() => ListElementsOnePageAsync(null);
    private async Task<PagedElementsResponseV4> ListElementsOnePageAsync(string? cursor)
    {
        return await Resilience.ExecuteAsync(async token =>
        {
            var repositoryAPIsClient = new RepositoryAPIsClient(HTTPClient.ForAECRO());
            var response = await repositoryAPIsClient.RepositoryGetElementsAsync(
                m_locationData.ProjectId,
                m_locationData.LineageURN,
                cursorState: cursor,
                region: m_locationData.Region,
                cancellationToken: token);
            return response;
        }, m_token);
    }

    private async Task EnqueueListElementsResponseAsync(PagedElementsResponseV4 response)
    {
        // A page with no results or elements adds nothing, and ids that are empty or whitespace
        // are skipped.
        var elements = response.Results?.Elements;
        if (elements == null)
        {
            return;
        }

        foreach(var element in elements)
        {
            var id = element.Id;
            if (!string.IsNullOrWhiteSpace(id))
            {
                await EnqueueAsync(new AECDMId{Id = id});
            }
        }
    }

    private async Task EnqueueAsync(AECDMId id)
    {
        // An id whose Attempt exceeds 3 cancels the whole run, so the check below throws instead
        // of requeuing it.
        if (id.Attempt > 3)
        {
            RequestCancellation();
        }
        m_token.ThrowIfCancellationRequested();
        // Counted before the write, so MarkDone cannot see zero while this id is still on its way
        // into the channel.
        m_idsBeingProcessed.Increment();
        await m_idChannel!.Writer.WriteAsync(id, m_token);
    }

    /// <summary>
    /// Stops normally when the batch channel has been completed and drained, because ReadAsync then
    /// throws ChannelClosedException.
    /// </summary>
    private async Task ReadElementsWorkerAsync()
    {
        try
        {
            while(true)
            {
                m_token.ThrowIfCancellationRequested();
                await ReadElementsAsync();
            }
        }
        catch (ChannelClosedException)
        {}
        catch (Exception e) when (FatalErrorClassifier.IsFatal(e))
        {
            RequestCancellationAndThrow();
        }
    }
    private async Task ReadElementsAsync()
    {
        var ids = await m_batchChannel.Reader.ReadAsync(m_token);

        try
        {
            var response = await GetElementsBatchAsync(ids.Values);
            // Ids missing from the response are retried with their attempt unchanged. For example,
            // a batch {a,b,c} answered only for a and b requeues c as it is.
            var nextBatch = BuildRetrySet(ids, response.Results.Keys);

            foreach(var (id, result) in response.Results)
            {
                var aroResult = BatchItemResponse.From(result);

                // Retryable statuses requeue the id with its next attempt; any other non-OK status
                // is treated as fatal.
                if (HTTPStatusCodes.CanRetry(aroResult.HTTPStatusCode))
                {
                    nextBatch.Add(ids[id].MakeForNextRetryAttempt());
                    continue;
                }
                if (HttpStatusCode.OK != aroResult.HTTPStatusCode)
                {
                    throw new FatalErrorException();
                }
                m_elements.Add(aroResult.Element);
            }

            foreach (var retryId in nextBatch)
            {
                // Not awaited, so a fetcher never blocks on a full id channel while the batcher
                // waits on a full batch channel; the id is counted before this call returns.
                _ = EnqueueAsync(retryId);
            }
        }
        catch (AecRepositoryException e)
        {
            // A whole-batch failure with a retryable status requeues every id in the batch with
            // its next attempt; any other status cancels the run.
            var httpStatusCode = EnumUtil.FromUnderlying<HttpStatusCode>(e.StatusCode);
            if (!HTTPStatusCodes.CanRetry(httpStatusCode))
            {
                RequestCancellationAndThrow();
            }

            foreach (var id in ids.Values)
            {
                _ = EnqueueAsync(id.MakeForNextRetryAttempt());
            }
            // Processing complete: those retries are all accounted for...
            return;
        }
        catch (FatalErrorException)
        {
            RequestCancellationAndThrow();
        }
        catch
        {
            RequestCancellation();
            throw;
        }
        finally
        {
            // Retires the whole batch, while its requeued ids were counted again when they were
            // enqueued. For example, a batch of 100 with 3 retries adds 3 and then subtracts 100.
            MarkDone(ids.Count);
        }

    }
    /// <summary>
    /// Exits normally once the id channel is completed and drained.
    /// </summary>
    private async Task BatchIdsWorkerAsync()
    {
        try
        {
            while (true)
            {
                m_token.ThrowIfCancellationRequested();
                await BatchIdsAsync();
            }
        }
        catch (ChannelClosedException)
        {}
        catch (Exception e) when (FatalErrorClassifier.IsFatal(e))
        {
            RequestCancellationAndThrow();
        }
    }
    private async Task BatchIdsAsync()
    {
        var ids = new Dictionary<string, AECDMId>();
        var reader = m_idChannel.Reader;

        // Waits for at least one id, so an empty batch is never written.
        var firstId = await reader.ReadAsync(m_token);
        ids.Add(firstId.Id, firstId);

        TimeSpan maxWaitTime = TimeSpan.FromMilliseconds(50);  // Max wait per batch
        var timer = Stopwatch.StartNew();
        do
        {
            // Stops collecting when the batch holds 100 ids. For example, if 40 ids are ready and
            // none arrive within 50 ms, a batch of 40 is sent.
            if (!TryReadIntoBatch() || !ShouldWaitForIds())
            {
                break;
            }

            var remainingTime = maxWaitTime - timer.Elapsed;
            if (remainingTime < TimeSpan.FromMicroseconds(25))
            {
                break;
            }

            var waitToReadTask = reader.WaitToReadAsync(m_token).AsTask();
            var delayTask = Task.Delay(remainingTime, m_token);
            // Wakes on whichever comes first: more ids becoming readable or the remaining wait
            // expiring.
            var completedTask = await Task.WhenAny(waitToReadTask, delayTask);
            if (completedTask == delayTask)
            {
                break;
            }
        }
        while(ShouldWaitForIds());

        // Takes the token, so a batcher waiting on a full batch channel stops with the pipeline.
        await m_batchChannel.Writer.WriteAsync(ids, m_token);

        bool ShouldWaitForIds()
        {
            return ids.Count < 100;
        }

        bool TryReadIntoBatch()
        {
            while(ShouldWaitForIds())
            {
                if (!reader.TryRead(out var id))
                {
                    break;
                }
                // A null id, or one already in this batch, is dropped and retired at once, so the
                // in-flight count can still reach zero.
                if (id == null || !ids.TryAdd(id.Id, id))
                {
                    MarkDone(1);
                }
            }
            return ShouldWaitForIds();
        }
    }

    private async Task<BatchGetResponse> GetElementsBatchAsync(IEnumerable<AECDMId> ids)
    {
        return await Resilience.ExecuteAsync(async token =>
        {
            var repositoryAPIsClient = new RepositoryAPIsClient(HTTPClient.ForAECRO());

            var batchRequest = IdsToBatchGetRequest(ids);

            var response = await repositoryAPIsClient.RepositoryBatchGetElementsAsync(
                m_locationData.ProjectId,
                m_locationData.LineageURN,
                batchRequest,
                region: m_locationData.Region,
                cancellationToken: token);
            return response;
        }, m_token);
    }

    /// <summary>
    /// Every key shares one empty item request. The keys are unique because the batch dictionary is
    /// keyed by the same Id.
    /// </summary>
    private BatchGetRequest IdsToBatchGetRequest(IEnumerable<AECDMId> ids)
    {
        var batchRequest = new BatchGetRequest();
        var itemRequest = new BatchGetItemRequest();
        foreach (var id in ids)
        {
            batchRequest.Elements.Add(id.Id, itemRequest);
        }
        return batchRequest;
    }

    /// <summary>
    /// The MarkDone(0) call covers the case where every id was already processed before paging
    /// ended, since nothing else would trigger completion.
    /// </summary>
    private void FinishListElementsPaging()
    {
        m_pagingDone.Increment();
        MarkDone(0);
    }

    /// <summary>
    /// Completing the id channel ends the batcher once it is drained, and completing the batch
    /// channel ends the fetchers. TryComplete returns false without throwing if a channel is
    /// already complete.
    /// </summary>
    private void MarkDone(long amount)
    {
        if (0 == m_idsBeingProcessed.Decrement(amount) && 1 == m_pagingDone.GetValue())
        {
            m_idChannel.Writer.TryComplete();
            m_batchChannel.Writer.TryComplete();
        }
    }

    private void RequestCancellation() => m_tokenSource.Cancel();

    /// <summary>
    /// Throws OperationCanceledException through the now-cancelled token.
    /// </summary>
    private void RequestCancellationAndThrow()
    {
        RequestCancellation();
        m_token.ThrowIfCancellationRequested();
    }

    private static HashSet<AECDMId> BuildRetrySet(IReadOnlyDictionary<string, AECDMId> ids, ICollection<string> responseKeys)
    {
        var retryBatch = new HashSet<AECDMId>();
        foreach (var (id, aecdmId) in ids)
        {
            if (!responseKeys.Contains(id))
            {
                retryBatch.Add(aecdmId);
            }
        }
        return retryBatch;
    }

    private static Channel<AECDMId> CreateIdChannel()
    {
        // Bounded at 1000 with Wait, so the pager blocks when the batcher falls behind; requeued
        // ids wait in the channel's pending writes.
        var options = new BoundedChannelOptions(1000)
        {
            FullMode = BoundedChannelFullMode.Wait,
            SingleReader = true,
            SingleWriter = false
        };
        return Channel.CreateBounded<AECDMId>(options);
    }

    private static Channel<Dictionary<string, AECDMId>> CreateBatchIdChannel()
    {
        // Holds up to six batches, twice the fetcher count, before the batcher must wait.
        var options = new BoundedChannelOptions(3 * 2)
        {
            FullMode = BoundedChannelFullMode.Wait,
            SingleReader = false,
            SingleWriter = true
        };
        return Channel.CreateBounded<Dictionary<string, AECDMId>>(options);
    }
}
