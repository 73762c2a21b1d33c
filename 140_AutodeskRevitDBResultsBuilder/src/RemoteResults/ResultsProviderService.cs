/*
 * Keeps two queues under one lock: provider reports waiting for
 * RemoteResultsAccess.OnProviderEvent, and the service's own actions. A producer enqueues its item
 * and then usually raises an external event, whose handler drains the queue in the host's API
 * context. Internal actions run at once when no such event exists or in external command mode.
 * Each drain takes one item under the lock and runs it outside the lock, so an item that enqueues
 * more work cannot deadlock, and the same loop picks that work up.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Queues what providers report and the service's own actions, and runs them through external events, where the document may be changed.
    /// </summary>
    static class ResultsProviderService
    {
        private static readonly Queue<ResultsChangedEventArgs> events = new Queue<ResultsChangedEventArgs>();
        private static readonly Queue<Action> internalActions = new Queue<Action>();
        private static readonly object locker = new object();

        internal static void RegisterService()
        {
            RemoteResultsAccess.InitializeExternalEvent();
        }

        /// <summary>
        /// Makes sure the results updater gets registered, through its external event.
        /// </summary>
        internal static void ExecuteStartUpdater()
        {
            // Nothing is done if the updater exists and is already registered. Otherwise the
            // updater's external event is created if it is missing, then raised.
            if (ResultsBuilderApplication.updater != null && UpdaterRegistry.IsUpdaterRegistered(ResultsBuilderApplication.updater.GetUpdaterId()))
                return;
            if (ResultsBuilderApplication.UpdaterExternalEvent == null)
                ResultsBuilderApplication.InitializeUpdaterExternalEvent();
            ResultsBuilderApplication.UpdaterExternalEvent.Raise();
        }

        internal static void ExecuteResultsChanged(ResultsChangedEventArgs e)
        {
            lock (locker)
                events.Enqueue(e);
            // In external command mode the caller runs the waiting events itself (DoExternalCommandEvents).
            if (!RemoteResultsAccess.ExternalCommandMode)
                RemoteResultsAccess.ExternalEvent?.Raise();
        }

        internal static void ExectuteAllEvents()
        {
            while (true)
            {
                ResultsChangedEventArgs e;
                // The item is dequeued under the lock but dispatched outside it, so a handler that
                // reports new results can enqueue them without blocking, and this loop handles
                // them before it returns.
                lock (locker)
                {
                    if (events.Count == 0)
                        return;
                    e = events.Dequeue();
                }
                RemoteResultsAccess.OnProviderEvent(e);
            }
        }

        internal static void RunInternalAction(Action action)
        {
            lock (locker)
                internalActions.Enqueue(action);
            // In external command mode, or before the internal external event exists, the queue is
            // drained at once on the calling thread.
            if (RemoteResultsAccess.ExternalCommandMode || RemoteResultsAccess.InternalExternalEvent == null)
                ExecuteInternalActions();
            else
                RemoteResultsAccess.InternalExternalEvent.Raise();
        }

        internal static void ExecuteInternalActions()
        {
            while (true)
            {
                Action action;
                lock (locker)
                {
                    if (internalActions.Count == 0)
                        return;
                    action = internalActions.Dequeue();
                }
                action();
            }
        }
    }
}
