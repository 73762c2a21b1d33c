using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;

namespace UserInterfaceUtility.Framework.APIHandlers
{
    /// <summary>
    /// One pooled handler that runs a single worker at a time inside the host's API context; Worker
    /// being non-null marks it busy.
    /// </summary>
    internal class ExternalEventHandler : IExternalEventHandler
    {
        public IExternalEventWorker Worker { get; set; }

        public bool InUsing
        {
            get => Worker != null;
        }

        private ExternalEvent m_event;
        private ExternalEventsManager m_ownerManager;

        public ExternalEventHandler(ExternalEventsManager ownerManager)
        {
            m_ownerManager = ownerManager;
            // With this debug mode set, the event is created so it is recorded in the journal.
            if( Application.IsDebugModeSet("DebugExternalEventHandler"))
            {
                m_event = ExternalEvent.CreateJournalable(this);
            }
            else
            {
                m_event = ExternalEvent.Create(this);
            }
            Worker = null;
        }

        public void Destroy()
        {
            m_event.Dispose();
        }

        public bool RaiseEvent(IExternalEventWorker theWorker)
        {
            // A busy handler refuses new work instead of overwriting the pending worker.
            if (InUsing)
            {
                return false;
            }
            if (theWorker == null)
            {
                return false;
            }
            // Worker is set before Raise because Execute may run as soon as the host accepts the
            // request.
            Worker = theWorker;
            var result = m_event.Raise();
            // On rejection the worker is dropped rather than queued, and the handler becomes free
            // again.
            if (result != ExternalEventRequest.Accepted)
            {
                // failed to raise the external event.
                Worker = null;
                return false;
            }
            return true;
        }

        public void Execute(UIApplication app)
        {
            if(Worker == null)
            {
                return;
            }

            // when external event worker fails to execute, continuing with the "try" will cause a crash.
            try
            {
                // Exceptions are caught and logged so a failing worker cannot escape into the
                // host.
                Worker.Execute(app);
            }
            catch(Exception e)
            {
                Application.PostInHouseDbgWarn($"Exception happened during worker: {Worker.GetName()} execution due to {e.Message} !", "Jane Roe", "12/18/2025");
            }
            // Cleared after execution, even on failure, so the handler returns to the pool.
            Worker = null;

            // after the external event has been processed, seek for pending external event worker is necessary to prevent pending events are not processed.
            m_ownerManager.SeekForPending();

        }

        public string GetName()
        {
            return "APIHandlers.ExternalEventHandler";
        }
    }

    public class ExternalEventsManager
    {
        /// <summary>
        /// Fixed number of external events; work beyond ten busy handlers waits in the pending
        /// queue.
        /// </summary>
        private const int HandlerPoolCount = 10;
        private List<ExternalEventHandler> m_handlerPool;
        private ConcurrentQueue<IExternalEventWorker> m_pendingWorkers;

        public ExternalEventsManager()
        {
            m_handlerPool = new List<ExternalEventHandler>(HandlerPoolCount);
            m_pendingWorkers = new ConcurrentQueue<IExternalEventWorker>();
        }

        public void RegisterHandlers()
        {
            // A second call does nothing, so handlers are never created twice.
            if(m_handlerPool.Count != 0)
            {
                return;
            }

            for (var i = 0; i < HandlerPoolCount; ++i)
            {
                m_handlerPool.Add(new ExternalEventHandler(this));
            }
        }

        public void Destroy()
        {
            foreach (var handler in m_handlerPool)
            {
                // Dispose external events that would otherwise remain around until Revit shuts down if not explicitly disposed
                handler.Destroy();
            }
            // After Destroy the pool is empty, so Execute would index out of range until
            // RegisterHandlers runs again.
            m_handlerPool.Clear();
            m_pendingWorkers.Clear();
        }

        ExternalEventHandler FindUsableHandler()
        {
            for (var i = 0; i < HandlerPoolCount; ++i)
            {
                // examine each handler
                // is busy if it has worker
                if (m_handlerPool[i].InUsing == false)
                {
                    return m_handlerPool[i];
                }
            }
            //  not found
            return null;
        }

        public bool Execute(IExternalEventWorker theWorker)
        {
            if (theWorker == null)
            {
                return false;
            }

            var usableHandler = FindUsableHandler();
            if(usableHandler == null)
            {
                // When all configured handlers are busy, push the to-be-processed to pending list. 
                // In order to process all kinds of event, at least handlers should be equal or more than work functions!!
                m_pendingWorkers.Enqueue(theWorker);
                Application.PostInHouseDbgInfo($"Added one pending worker, current pending list size: {m_pendingWorkers.Count}!", "Jane Roe", "01/06/2026");
                // Queued work reports true even though it has not been raised yet.
                return true;
            }

            return usableHandler.RaiseEvent(theWorker);
        }

        /// <summary>
        /// Started after each handler finishes; takes at most one waiting worker per call, skipping
        /// null entries.
        /// </summary>
        public void SeekForPending()
        {
            if (m_pendingWorkers.IsEmpty)
                return;

            if(m_pendingWorkers.TryDequeue(out var pendingWorker))
            {
                if(pendingWorker == null)
                {
                    SeekForPending();
                }
                else
                {
                    Execute(pendingWorker);
                }
            }
        }

        #region -- Singleton
        private static ExternalEventsManager _instance = null;
        private static readonly object _instanceLock = new object();
        public static ExternalEventsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new ExternalEventsManager();
                            // Call registration here instead of constructor
                            // to avoid one sharable bug issue. 
                            _instance.RegisterHandlers();
                        }
                    }
                }
                return _instance;
            }
        }
        #endregion

    }
}
