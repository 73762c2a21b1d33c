/*
 * Broadcasts the steps of provider work to ProviderEvent subscribers, and keeps a thread-safe
 * running count of asynchronous provider operations for each kind.
 */
namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Reports the results service's steps with providers to listeners.
    /// </summary>
    public static class ResultsProvidersEventsManager
    {
        public static event ResultsProvidersEvent ProviderEvent;

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<ResultsProviderOperationType, int> asyncOperations =
            new System.Collections.Concurrent.ConcurrentDictionary<ResultsProviderOperationType, int>();

        /// <summary>How many asynchronous operations of the kind are running.</summary>
        public static int GetAsyncOperationCounter(ResultsProviderOperationType operation)
        {
            return asyncOperations.TryGetValue(operation, out int count) ? count : 0;
        }

        public static void AsyncOperationStarted(ResultsProviderOperationType operation)
        {
            asyncOperations.AddOrUpdate(operation, 1, (_, count) => count + 1);
        }

        public static void AsyncOperationFinished(ResultsProviderOperationType operation)
        {
            // A count is never driven below zero, and finishing a kind that was never started
            // records zero. For example, two starts followed by three finishes leave 0, not -1.
            asyncOperations.AddOrUpdate(operation, 0, (_, count) => System.Math.Max(0, count - 1));
        }

        public static void RaiseResultsProviderEvent(ResultsProviderEventArgs e)
        {
            // The event is raised with a null sender, and the null-conditional operator skips the
            // call when there are no subscribers.
            ProviderEvent?.Invoke(null, e);
        }
    }
}
