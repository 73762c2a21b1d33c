/*
 * Streams element changes into one server-side batch job and turns it into a revision. The
 * constructor creates the job synchronously and prepares the first chunk. Upsert, insert, update
 * and delete calls add to that chunk. When the chunk refuses an element, the chunk is sent as a
 * background task and a fresh chunk takes the element. All tasks share one cancellation token, one
 * semaphore that bounds concurrent chunk uploads, and the _tasks list. Close sends the last chunk,
 * waits for every task, closes the job, then polls for the result. Dispose cancels the job on the
 * server if Close never completed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Microsoft.Extensions.Logging;

using Autodesk.AecDataService.Sdk;
using Autodesk.AecDataService.Generated.Entities;
using Autodesk.AecDataService.Generated.Model;
using Autodesk.AECDM.DataTransmitter.Abstractions;

namespace Autodesk.AECDM.DataTransmitter.Writer
{
    public class DataTransmitterWriter
        : IDataTransmitterWriter
    {
        readonly ILogger<DataTransmitterWriter> _logger;

        /// <summary>
        /// Passed unchanged to every transmitter call made by this writer.
        /// </summary>
        readonly AECDSRequestIdentifier _identifier;
        readonly IDataTransmitter _transmitter;

        readonly string _accountId;
        readonly string _groupId;
        /// <summary>
        /// Set from the create-job response and cleared by Dispose after a server-side cancel, so a
        /// second Dispose does not cancel again.
        /// </summary>
        string _jobId;
        /// <summary>
        /// Created with the constructor's timeout, so it cancels itself once that time passes after
        /// job creation. Its token goes to every chunk and binary task and bounds Close's wait.
        /// </summary>
        readonly CancellationTokenSource _cancellation;

        /// <summary>
        /// The chunk currently collecting elements. It is replaced whenever it fills, and Close
        /// sets it to null after queuing it.
        /// </summary>
        DataTransmitterWriterChunk _chunk;
        /// <summary>
        /// Sized to writeBatchSize, so at most that many chunk uploads run at once. Further chunks
        /// wait in WriteChunkPayloadAsync.
        /// </summary>
        SemaphoreSlim _semaphoreWriteChunk;

        /// <summary>
        /// Incremented atomically before each send, so the first chunk gets index 1. After close,
        /// it is compared with the server's chunk count.
        /// </summary>
        int _chunkCount = 0;
        /// <summary>
        /// Sum of the UTF-8 byte sizes of the chunks the server accepted. It is updated atomically
        /// by concurrent tasks.
        /// </summary>
        long _totalSize;
        /// <summary>
        /// Set only after the server confirms the close; while true, Dispose skips the server-side
        /// cancel.
        /// </summary>
        bool _isJobClosed = false;

        /// <summary>
        /// Holds every chunk and binary upload task, so Close and Dispose can wait on all of them.
        /// </summary>
        readonly List<Task> _tasks = new();
        /// <summary>
        /// Started by the first chunk upload and stopped once Close has waited for all tasks. Its
        /// elapsed time is passed to WriteCompleted.
        /// </summary>
        Stopwatch _swWrite = new Stopwatch();

        string _revisionId;
        public string RevisionId => _revisionId;
        public string JobId => _jobId;
        /// <summary>
        /// Read each time a new chunk is created, so changing it only affects chunks created
        /// afterwards.
        /// </summary>
        public int ChunkSizeLimit { get; set; } //In bytes
        public int ChunkCount => _chunkCount;
        public long TotalSize => _totalSize;
        /// <summary>
        /// Raised after all writes succeed, with the write time; PollCompleted is raised after a
        /// successful poll, with the poll time.
        /// </summary>
        public event EventHandler<TimeSpan> WriteCompleted;
        public event EventHandler<TimeSpan> PollCompleted;
        /// <summary>
        /// Raised just before each chunk is sent; exceptions thrown by handlers are swallowed.
        /// </summary>
        public event EventHandler<DataTransmitterWritingChunkPayloadEventArgs> WritingChunkPayload;

        //The smaller of those two limits: 512 KB or the ChunkSizeLimit.
        public const int ElementSizeLimit = 512 * 1024;

        /// <summary>
        /// Blocks until the server creates the batch job; any failure surfaces as
        /// DataTransmitterWriterException.
        /// </summary>
        public DataTransmitterWriter(
            ILogger<DataTransmitterWriter> logger,
            AECDSRequestIdentifier identifier,
            IDataTransmitter transmitter,
            string accountId,
            string groupId,
            string revisionJson,
            TimeSpan timeout,
            int writeBatchSize)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _identifier = identifier ?? throw new ArgumentNullException(nameof(identifier));
            _transmitter = transmitter ?? throw new ArgumentNullException(nameof(transmitter));
            _accountId = accountId ?? throw new ArgumentNullException(nameof(accountId));
            _groupId = groupId ?? throw new ArgumentNullException(nameof(groupId));

            try
            {
                // Blocking on .Result wraps task failures in AggregateException, which the general
                // catch below rewraps.
                var responseCreate = _transmitter.BatchAPICreateJobAsync(accountId, groupId, revisionJson, _identifier, default).Result;
                if (responseCreate == null || !responseCreate.IsSuccess)
                {
                    // A null response leaves the requestId in the message empty.
                    throw new DataTransmitterWriterException($"Failed to create AEC Data Service batch job for element group {groupId}: requestId = {responseCreate?.RequestId}.");
                }
                else
                {
                    _jobId = responseCreate.JobId;
                    // The timeout countdown starts here, so it covers all writing and Close's
                    // wait, not only the final poll.
                    _cancellation = new CancellationTokenSource(timeout);

                    // The server's MaxChunkSize is scaled by 1,000,000, so a value of 5 gives
                    // 5,000,000 bytes per chunk.
                    ChunkSizeLimit = responseCreate.MaxChunkSize * 1000 * 1000; // In bytes
                    // Elements are capped at 512 KB (524,288 bytes); the chunk lowers that cap to
                    // the chunk size limit when that limit is smaller.
                    _chunk = new DataTransmitterWriterChunk(ChunkSizeLimit, ElementSizeLimit);
                    _semaphoreWriteChunk = new SemaphoreSlim(writeBatchSize);

                    _logger.LogInformation($"Job({JobId}) created with V3 API, maxChunksSize: {ChunkSizeLimit} bytes, in a batch of {writeBatchSize}.");
                }
            }
            catch (DataTransmitterWriterException)
            {
                // Rethrown as is so the failed-response exception above is not wrapped a second
                // time.
                throw;
            }
            catch (Exception ex)
            {
                throw new DataTransmitterWriterException($"Failed to create AEC Data Service batch job for element group {groupId}: {ex}", ex);
            }
        }

        /// <summary>
        /// Disposes the object and releases system resources, including canceling 
        /// any writing task to the server that hasn't been closed.
        /// </summary>
        public void Dispose()
        {
            if ((_jobId != null) && !_isJobClosed)
            {
                try
                {
                    // Cancels the shared token, then waits so no upload is still in flight when
                    // the job is canceled. Failures, cancellations included, are ignored here.
                    Cancel();
                    Task.WaitAll(_tasks.ToArray());
                }
                catch
                { }

                // Cancels the job on the server, blocking until the call completes.
                _transmitter.BatchAPICancelJobAsync(_accountId, _groupId, _jobId, _identifier, default).Wait();
                _logger.LogInformation("Job(" + JobId + ") canceled.");
                _jobId = null;
            }

            _semaphoreWriteChunk.Dispose();
            _cancellation.Dispose();
        }

        /// <summary>
        /// Cancels the writing
        /// </summary>
        public void Cancel()
        {
            // Only signals the shared token: semaphore waits and transmitter calls receive it. The
            // job on the server is canceled by Dispose, not here.
            _cancellation.Cancel();
        }

        /// <summary>
        /// Closes the writing to the server.
        /// </summary>
        public void Close(TimeSpan timeout)
        {
            try
            {
                // Push out last chunk even if empty to guarantee at least one successful chunk.
                //   Note this also deals with unclosed chunk with data that have issue other than timeout.
                if ((_chunkCount == 0) || _chunk.HasUpsert || _chunk.HasDelete)
                {
                    // With no chunk sent yet, the chunk goes out even when empty; its JSON then
                    // holds an empty upsert element list.
                    _tasks.Add(WriteChunkPayloadAsync(_chunk, Interlocked.Increment(ref _chunkCount), _cancellation.Token));
                    _chunk = null;
                }

                // The wait is bounded by the shared token, so a timeout or Cancel ends it with an
                // OperationCanceledException, handled by the general catch.
                Task.WaitAll(_tasks.ToArray(), _cancellation.Token);
                _swWrite.Stop();
            }
            catch (DataTransmitterWriterException)
            {
                throw;
            }
            catch (AggregateException ex)
            {
                // Cancellations are filtered out so the inner exceptions show the real failures.
                // If every task was canceled, the aggregate is empty.
                throw new DataTransmitterWriterException("Failed to write chunks to AEC Data Service for batch job " + _jobId,
                    new AggregateException(ex.InnerExceptions.Where(inner => !(inner is TaskCanceledException))));
            }
            catch (Exception ex)
            {
                throw new DataTransmitterWriterException("Failed to write chunks to AEC Data Service for batch job " + _jobId, ex);
            }

            WriteCompleted?.Invoke(this, _swWrite.Elapsed);

            try
            {
                _logger.LogInformation("Closing job " + _jobId + ".");
                var responseClose = _transmitter.BatchAPICloseJobAsync(_accountId, _groupId, _jobId, _identifier, default).Result;
                if (responseClose == null || !responseClose.IsSuccess)
                {
                    throw new DataTransmitterWriterException("Failed to close AEC Data Service batch job " + _jobId + ".");
                }

                // Marked closed before the count check, so a count mismatch still stops Dispose
                // from canceling the closed job.
                _isJobClosed = true;

                // A count of 0 from the server skips the check. Sending 3 chunks passes when the
                // server reports 3 and throws when it reports 2.
                if (responseClose.ChunksCountAfterClose != 0 && responseClose.ChunksCountAfterClose != _chunkCount)
                {
                    throw new DataTransmitterWriterException($"Sent {_chunkCount} chunks while {responseClose.ChunksCountAfterClose} chunks received after close job");
                }

                _logger.LogInformation("Polling job " + _jobId + ".");
                var sw = Stopwatch.StartNew();
                // Uses Close's timeout argument, not the constructor's, and blocks until the poll
                // returns.
                var responsePoll = _transmitter.WaitJobDoneOrTimeoutAsync(_accountId, _groupId, JobId, timeout, _identifier).Result;
                sw.Stop();
                // Stored before the status check, so RevisionId is set even when the job did not
                // succeed.
                _revisionId = responsePoll.RevisionId;
                // Peak working set of the whole process, logged in MB.
                var memory = Process.GetCurrentProcess().PeakWorkingSet64;
                if (responsePoll.JobStatus != "SUCCESS")
                {
                    throw new DataTransmitterWriterException($"Job({JobId}) poll {responsePoll.JobStatus} after close: {responsePoll?.Error?.Message}");
                }
                else
                {
                    _logger.LogInformation($"Job({JobId}) {responsePoll.JobStatus} in {sw.Elapsed.TotalSeconds:F2} seconds with {memory / 1024.0 / 1024.0:F2} MB of peak memory.");
                    // Even a SUCCESS status is treated as a failure when polling took longer than
                    // the timeout.
                    if (sw.Elapsed > timeout)
                    {
                        throw new DataTransmitterWriterException($"Timeout waiting for AECDS processing the job > {timeout}: {sw.Elapsed}");
                    }
                }

                PollCompleted?.Invoke(this, sw.Elapsed);
            }
            catch (DataTransmitterWriterException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new DataTransmitterWriterException($"Failed to close AEC Data Service batch job {_jobId}: {ex}", ex);
            }
        }

        /// <summary>
        /// Writes binary data blobs to the server.
        /// </summary>
        /// <param name="blobSource">Source of the binary blobs to upload</param>
        public void WriteBinaries(IBlobSource blobSource)
        {
            // Queued in _tasks without the chunk semaphore, so Close waits for it and its failure
            // fails Close.
            _tasks.Add(UploadBinariesAsync(blobSource, _cancellation.Token));
        }

        /// <summary>
        /// Uploads binary data blobs to the server.
        /// </summary>
        /// <param name="blobSource">Source of the binary blobs to upload</param>
        /// <param name="token">Token to use for upload cancellation</param>
        async Task UploadBinariesAsync(IBlobSource blobSource, CancellationToken token)
        {
            try
            {
                // A null or unsuccessful response, and a cancellation, all fall through to the
                // final throw; only success returns.
                var resultResponse = await _transmitter.UploadBinaryDataAsync(_accountId, _groupId, blobSource, _identifier, token);
                if (resultResponse?.IsSuccess == true)
                {
                    _logger.LogInformation("Successfully uploaded {0} binaries", blobSource.GetBlobCount());
                    return;
                }
            }
            catch (TaskCanceledException)
            {
                //Upload was canceled by the user.
            }
            catch (Exception ex)
            {
                throw new DataTransmitterWriterException($"Error uploading binaries: {ex}", ex);
            }
            throw new DataTransmitterWriterException($"Failed to upload binary data for {blobSource.GetBlobCount()} binary Elements.");
        }

        /// <summary>
        /// Writes chunk JSON payload to the server and adds the data to the new revision.
        /// </summary>
        /// <param name="chunk">The chunk to write</param>
        /// <param name="index">Chunk index in writing sequence</param>
        /// <param name="token">Token to use for upload cancellation</param>
        async Task WriteChunkPayloadAsync(DataTransmitterWriterChunk chunk, int index, CancellationToken token)
        {
            // A null chunk completes without sending anything or changing TotalSize.
            if (chunk == null)
            {
                return;
            }

            // Awaited before the try, so Release in finally runs only when a slot was actually
            // taken. A canceled wait throws without releasing.
            await _semaphoreWriteChunk.WaitAsync(token);
            try
            {
                if (!_swWrite.IsRunning)
                {
                    _swWrite.Start();
                }

                var jsonChunk = chunk.ToJsonString();

                try
                {
                    // Handler errors are swallowed so an observer cannot stop the upload.
                    WritingChunkPayload?.Invoke(this, new DataTransmitterWritingChunkPayloadEventArgs
                    {
                        AccountId = _accountId,
                        ElementGroupId = _groupId,
                        Identifier = _identifier,
                        JobId = _jobId,
                        Index = index,
                        Payload = jsonChunk
                    });
                }
                catch { }

                var chunkSize = Encoding.UTF8.GetByteCount(jsonChunk);
                var responseAddChunk = await _transmitter.BatchAPIAddChunkAsync(_accountId, _groupId, _jobId, jsonChunk, _identifier, token);

                if (!responseAddChunk.IsSuccess)
                {
                    throw new DataTransmitterWriterException($"Error writing chunk {index}: {JsonConvert.SerializeObject(responseAddChunk?.Error)}");
                }

                // Only accepted chunks count; the add is atomic because several chunk tasks can
                // finish at once.
                Interlocked.Add(ref _totalSize, chunkSize);
                _logger.LogInformation($"Add chunk#{index} ({chunkSize / 1024.0 / 1024.0:F2} MB, with {chunk.UpsertElementCount} upsert elements and {chunk.DeleteElementCount} delete elements)");
            }
            catch (DataTransmitterWriterException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new DataTransmitterWriterException($"Error writing chunk {index}: {ex}", ex);
            }
            finally
            {
                // Frees a slot for the next queued chunk, on success or failure.
                _semaphoreWriteChunk.Release();
            }
        }

        /// <summary>
        /// Adds an Element to be upserted (inserted or updated) after
        /// the output revision is closed.
        /// </summary>
        /// <param name="id">Element ID</param>
        /// <param name="json">Element change as JSON string</param>
        public void UpsertElement(string id, string json)
        {
            try
            {
                if (id == null)
                {
                    throw new ArgumentNullException(nameof(id));
                }

                if (json == null)
                {
                    throw new ArgumentNullException(nameof(json));
                }

                // The chunk refuses an element when its byte size would exceed the limit, or when
                // the commands would exceed 10 at 1000 elements each. For example, the 10,001st
                // upsert needs ceil(10001/1000) = 11 commands. An element over the element size
                // cap throws instead and is wrapped below.
                if (!_chunk.TryAddUpsertElement(json))
                {
                    // The full chunk is sent in the background, and the element goes into a fresh
                    // chunk.
                    _tasks.Add(WriteChunkPayloadAsync(_chunk, Interlocked.Increment(ref _chunkCount), _cancellation.Token));
                    _chunk = new DataTransmitterWriterChunk(ChunkSizeLimit, ElementSizeLimit);
                    // A fresh empty chunk always accepts the element unless it is oversized, which
                    // throws, so the result is not checked.
                    _chunk.TryAddUpsertElement(json);
                }
            }
            catch (DataTransmitterWriterException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new DataTransmitterWriterException("Error upserting element " + id + ": " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Adds Element to be inserted after the output revision is closed.
        /// </summary>
        /// <param name="id">Element ID</param>
        /// <param name="json">Element change as JSON string</param>
        public void InsertElement(string id, string json)
        {
            // Inserts follow the same upsert and chunking path; so does UpdateElement.
            UpsertElement(id, json);
        }

        /// <summary>
        /// Adds Element to be updated after the output revision is closed.
        /// </summary>
        /// <param name="id">Element ID</param>
        /// <param name="json">Element change as JSON string</param>
        public void UpdateElement(string id, string json)
        {
            UpsertElement(id, json);
        }

        /// <summary>
        /// Adds Element ID to be deleted after the output revision is closed.
        /// </summary>
        /// <param name="id">Element ID</param>
        public void DeleteElementById(string id)
        {
            try
            {
                if (id == null)
                {
                    throw new ArgumentNullException(nameof(id));
                }

                // Serializes the id as a JSON string literal, quotes included, so it can be joined
                // directly into the elementIds array.
                var json = JsonConvert.SerializeObject(id);
                // Upserts and deletes share the command count. After 9,500 upserts (10 commands),
                // a delete would need an 11th command, so it starts a new chunk.
                if (!_chunk.TryAddDeleteElementId(json))
                {
                    _tasks.Add(WriteChunkPayloadAsync(_chunk, Interlocked.Increment(ref _chunkCount), _cancellation.Token));
                    _chunk = new DataTransmitterWriterChunk(ChunkSizeLimit, ElementSizeLimit);
                    _chunk.TryAddDeleteElementId(json);
                }
            }
            catch (DataTransmitterWriterException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new DataTransmitterWriterException("Error deleting element " + id + ": " + ex.Message, ex);
            }
        }
    }
}
