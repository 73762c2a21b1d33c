using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AECDM.DataTransmitter.Abstractions;
using Autodesk.Revit.AECDMTransmitter;

namespace Autodesk.Revit.AECDMTransmitter
{
    /// <summary>
    /// Session object used to keep track of uploads that are in progress.
    /// </summary>
    internal class AwaitableSession : IDisposable
    {
        public UploadSession Session;
        public string PayloadDirectoryPath;
        public Task<string> UploadTask;
        public CancellationTokenSource CancellationTokenSource;


        // Create a new Task that will upload the payload.
        public void Upload(MetricHelper metric)
        {
            this.CancellationTokenSource = new CancellationTokenSource();
            // The token source is created before the task starts, so Dispose can always cancel a
            // running upload.
            this.UploadTask = EnqueueBackgroundPayloadUpload(this.CancellationTokenSource.Token);

            async Task<string> EnqueueBackgroundPayloadUpload(CancellationToken ct)
            {
                // The metrics session lives inside the task, so it only records the upload until
                // the task ends.
                using (var metricsSession = metric.WithMetricsSession("UploadPayloadBackground")) // Once this task finishes we will not be able to measure metrics.
                {
                    var manifestUri = await Session.UploadLocalAecdmResourceOnS3Async(ct).ConfigureAwait(false);
                    return manifestUri;
                }
            }
        }

        public void Dispose()
        {
            // Cancel and wait only when the upload is still running and has not already been
            // cancelled.
            if (UploadTask is { IsCompleted: false } && CancellationTokenSource is { IsCancellationRequested: false })
            {
                // Wait blocks the disposing thread until the task ends; the AggregateException it
                // throws for the cancelled task is caught, so the disposal below still runs.
                CancellationTokenSource.Cancel();
                // Waits for the task to commit accordingly to cancel at early stage.
                try
                {
                    UploadTask.Wait();
                }
                catch (AggregateException)
                {
                }
            }

            // Disposal happens in order: the session first, then the task, and last the token
            // source. The token source is disposed after the wait, so the task never sees a
            // disposed token.
            Session?.Dispose();
            UploadTask?.Dispose();
            CancellationTokenSource?.Dispose();
        }
    }
}
