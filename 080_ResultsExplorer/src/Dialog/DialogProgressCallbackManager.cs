/*
 * Tracks progress reporters used while SDX data loads. Each Callback first raises its own
 * starting, updating, aborting or completing event. It then routes percent values through a
 * DialogRemoteCallback to either a grid-tree cell or a status-strip bar and label. The manager
 * creates callbacks, registers them under a lock and subscribes to their events. When one
 * completes or aborts, the manager unsubscribes it, removes it and raises OnFinalize. Count
 * therefore falls as work finishes, while Maximum keeps the peak. OnCreate is raised after each
 * registration attempt.
 */
using Autodesk.Revit.DB;
using ResultsExplorer.GridTree;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ResultsExplorer.Dialog
{
    /// <summary>
    /// Manage progress callbacks used when SDX data is loaded
    /// </summary>
    public class DialogProgressCallbackManager
    {
        /// <summary>
        /// The constructor fixes the mode. The parameterless one leaves it at EMode.Null, so only
        /// the events fire and no display is touched.
        /// </summary>
        public class Callback : IProgress
        {
            private enum EMode { Null = 0, Cell, StatusStrip };

            public delegate void OnStartingHandler(Callback progressCallback, int dataSize);

            public delegate void OnUpdatingHandler(Callback progressCallback, int percent); 

            public delegate void OnAbortingHandler(Callback progressCallback);

            public delegate void OnCompletingHandler(Callback progressCallback, Guid packageName, ElementId idCase = null, int idPhysical = 0, string physicalName = null);

            private DialogRemoteCallback remote;

            private IGridTreeProgressCell progressCell;
            private ToolStripProgressBar progressBar;
            private ToolStripLabel labelInfo;
            /// <summary>
            /// Text shown in the status-strip label once loading completes.
            /// </summary>
            private string labelEndValue = string.Empty;

            private EMode mode;

            public event OnStartingHandler OnStarting;

            public event OnUpdatingHandler OnUpdating;

            public event OnAbortingHandler OnAborting;

            public event OnCompletingHandler OnCompleting;

            public string Name { get; set; }

            public bool IsFinished { get; private set; }

            public Callback()
            {
                this.IsFinished = false;
            }

            public Callback(DialogRemoteCallback remote, ToolStripProgressBar progress, ToolStripLabel label, string endLabel) :
                this()
            {
                this.remote = remote;
                this.progressBar = progress;
                this.labelInfo = label;
                this.labelEndValue = endLabel;

                this.mode = EMode.StatusStrip;
            }

            public Callback(DialogRemoteCallback remote, IGridTreeProgressCell cell) :
                this()
            {
                this.remote = remote;
                this.progressCell = cell;
                this.mode = EMode.Cell;
            }

            /// <summary>
            /// Raises OnStarting, then clears IsFinished and shows 0%.
            /// </summary>
            public virtual void OnStart(int dataSize)
            {
                if (OnStarting != null)
                {
                    OnStarting(this, dataSize);
                }

                this.IsFinished = false;
                UpdateProgress(0);
            }

            /// <summary>
            /// The event is raised before the display changes, so the manager's handler has already
            /// removed this callback by the time the display is updated. In cell mode the cell is
            /// set to 100%. In status-strip mode the bar is hidden and the label shows the end text
            /// given at construction. IsFinished is set last.
            /// </summary>
            public virtual void OnComplete(Guid packageName, ElementId idLoadCase, int idPhysical, string phyName)
            {
                if (OnCompleting != null)
                {
                    OnCompleting(this, packageName, idLoadCase, idPhysical, phyName);
                }

                switch (mode)
                {
                    case EMode.Cell:
                        {
                            UpdateProgress(100);
                        }
                        break;
                    case EMode.StatusStrip:
                        {
                            remote.SetVisible(this.progressBar, false);
                            remote.SetText(this.labelInfo, labelEndValue);
                        }
                        break;
                }

                this.IsFinished = true;
            }

            /// <summary>
            /// Subscribers see every value, but only 0 to 100 reach the display. For example, 150
            /// or -1 are passed to OnUpdating but skipped here.
            /// </summary>
            public virtual void OnUpdate(int percent)
            {
                if (OnUpdating != null)
                {
                    OnUpdating(this, percent);
                }

                if (percent > -1 && percent < 101)
                {
                    UpdateProgress(percent);
                }
            }

            /// <summary>
            /// Resets the display to 0 rather than hiding the bar, then marks the callback
            /// finished.
            /// </summary>
            public virtual void OnAbort()
            {
                if (OnAborting != null)
                {
                    OnAborting(this);
                }

                UpdateProgress(0);
                this.IsFinished = true;
            }

            /// <summary>
            /// Nothing happens without a remote. In cell mode the cell's value is set whenever the
            /// cell exists. The cell is only invalidated when both its row and column are visible,
            /// which avoids repainting hidden cells.
            /// </summary>
            private void UpdateProgress(int percent)
            {
                if (remote != null)
                {
                    // Update item progress others eg. Load case, Steel code check etc
                    switch (mode)
                    {
                        case EMode.Cell:
                            if (progressCell != null)
                            {
                                progressCell.SetProgress(percent);
                                GridTreeRow r = progressCell.OwningGridTreeRow();
                                GridTreeColumn c = progressCell.OwningGridTreeColumn();
                                if (r != null && r.IsVisible &&
                                    c != null && c.IsVisible)
                                {
                                    remote.InvalidateCell(progressCell);
                                }
                            }
                            break;
                        case EMode.StatusStrip:
                            {
                                // Eg. viewer (plan view etc.)
                                if (this.progressBar != null)
                                {
                                    remote.SetProgressValue(this.progressBar, percent);
                                }
                            }
                            break;
                    }
                }
            }
        }

        public delegate void OnCreateHandler(Callback callback);

        public delegate void OnFinalizeHandler(Callback callback);

        /// <summary>
        /// Guards progressCallbackList and the peak count; the manager's own events are raised
        /// outside the lock.
        /// </summary>
        private object syncObject;
        private List<Callback> progressCallbackList;
        /// <summary>
        /// Highest Count ever reached; Remove never lowers it.
        /// </summary>
        private int progressCallbackMaxCount;

        public event OnCreateHandler OnCreate;

        public event OnFinalizeHandler OnFinalize;

        public DialogProgressCallbackManager()
        {
            syncObject = new object();
            progressCallbackList = new List<Callback>();
            progressCallbackMaxCount = 0;
        }

        /// <summary>
        /// Maximum number of callback registered
        /// </summary>
        public int Maximum
        {
            get
            {
                return progressCallbackMaxCount;
            }
        }

        /// <summary>
        /// Number of callback still registered
        /// </summary>
        public int Count
        {
            // Reads the list without the lock; IsEmpty wraps the same read in it.
            get
            {
                return progressCallbackList.Count;
            }
        }

        /// <summary>
        /// Create a progress callback manually.
        /// This callback has to been managed by this call (Start, Update, Abort or Complete)
        /// </summary>
        public Callback CreateProgressCallback()
        {
            // The returned callback has no display target, so the caller drives it and listens to
            // its events.
            Callback progressCallback = new Callback();
            Add(progressCallback);
            return progressCallback;
        }

        /// <summary>
        /// Create a progress callback manually.
        /// </summary>
        public Callback CreateProgressCallback(DialogRemoteCallback remote, ToolStripProgressBar progress, ToolStripLabel label, string endLabel)
        {
            Callback progressCallback = new Callback(remote, progress, label, endLabel);
            Add(progressCallback);
            return progressCallback;
        }

        /// <summary>
        /// Create a progress callback manually.
        /// </summary>
        public Callback CreateProgressCallback(DialogRemoteCallback remote, IGridTreeProgressCell cell)
        {
            Callback progressCallback = new Callback(remote, cell);
            Add(progressCallback);
            return progressCallback;
        }

        public bool IsEmpty()
        {
            lock (syncObject)
            {
                return Count == 0;
            }
        }

        #region collection management

        /// <summary>
        /// Adding the same instance twice subscribes it once, but OnCreate is raised on every call
        /// with a non-null callback, duplicates included. Example: adding A and B, then completing
        /// A, leaves Count 1 and Maximum 2.
        /// </summary>
        protected void Add(Callback progressCallback)
        {
            if (progressCallback == null)
            {
                return;
            }

            lock (syncObject)
            {
                if (!progressCallbackList.Contains(progressCallback))
                {
                    progressCallback.OnStarting += ProgressCallback_OnStarting;
                    progressCallback.OnCompleting += ProgressCallback_OnCompleting;
                    progressCallback.OnAborting += ProgressCallback_OnAborting;
                    progressCallback.OnUpdating += ProgressCallback_OnUpdating;
                    progressCallbackList.Add(progressCallback);
                    progressCallbackMaxCount = Math.Max(progressCallbackMaxCount, progressCallbackList.Count);
                }
            }

            if (OnCreate != null)
            {
                OnCreate(progressCallback);
            }
        }

        /// <summary>
        /// OnFinalize is raised for any non-null argument, whether or not it was registered.
        /// </summary>
        protected void Remove(Callback progressCallback)
        {
            if (progressCallback == null)
            {
                return;
            }

            lock (syncObject)
            {

                if (progressCallbackList.Contains(progressCallback))
                {
                    // This runs while the callback is still raising OnCompleting or OnAborting.
                    // Removing a handler from a multicast delegate does not stop the invocation
                    // already under way.
                    progressCallback.OnStarting -= ProgressCallback_OnStarting;
                    progressCallback.OnUpdating -= ProgressCallback_OnUpdating;
                    progressCallback.OnAborting -= ProgressCallback_OnAborting;
                    progressCallback.OnCompleting -= ProgressCallback_OnCompleting;
                    progressCallbackList.Remove(progressCallback);
                }
            }

            if (OnFinalize != null)
            {
                OnFinalize(progressCallback);
            }
        }

        #endregion

        #region Callback method, event management

        /// <summary>
        /// The starting and updating handlers do nothing; only completion and abort change the
        /// registry.
        /// </summary>
        private void ProgressCallback_OnUpdating(Callback progressCallback, int percent)
        {
        }

        private void ProgressCallback_OnAborting(Callback progressCallback)
        {
            Remove(progressCallback);
        }

        /// <summary>
        /// Completion removes the callback whatever the package, load case or physical id.
        /// </summary>
        private void ProgressCallback_OnCompleting(Callback progressCallback, Guid packageName, ElementId idLoadCase = null, int idPhysical = 0, string physicalName = null)
        {
            Remove(progressCallback);
        }

        private void ProgressCallback_OnStarting(Callback progressCallback, int dataSize)
        {
        }

        #endregion
    }
}
