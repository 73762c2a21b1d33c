/*
 * Keeps the results explorer's dialog state and its shared caches, and reacts when results
 * packages in the Revit document change. Four static dictionaries are shared by every instance.
 * They hold project data by key, SDX headers by analysis Guid, view data by project key and then
 * view key, and verification data by path. Each has its own lock object and is created by
 * initialization or by its first update. Run points the dialog at a document, and
 * Dialog_OnChangedDocumentView then reloads the whole project, reloads only the view, or just
 * shows the grid again. Package events are subscribed again on every document change and passed to
 * the OnEvent_Revit_* handlers, and errors are reported in a Revit task dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Collections;
using System.IO;
using System.Timers;
using System.Threading;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.Exceptions;

using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

using ResultsExplorer.Dialog;

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : ResultsExplorer.Avf.AvfClient, System.Windows.Forms.IWin32Window, IDisposable
    {
        #region Internal Event

        /// <summary>
        /// The constructor creates both queues empty, so code that runs after construction can
        /// enqueue without checking for null.
        /// </summary>
        private Queue<InternalEvent> eventLowPriorityQueue;
        private Queue<InternalEvent> eventHighPriorityQueue;
        private InternalEvent eventCritical;
        private InternalEvent eventChangedView;

        /// <summary>
        /// Both lock objects are readonly, so the reference cannot be reassigned and every lock on
        /// it always uses the same monitor.
        /// </summary>
        private readonly object syncInternalEvent = new object();
        private readonly object syncInternalEventExecute = new object();
        #endregion

        #region Internal Event Variables
        private bool isDialogKeepSelectionForNewView;
        private bool isDialogVerificationPanelInRun;
        /// <summary>
        /// Dialog_IsVerificationCancelled returns the negation of this flag, so its default of
        /// false reads as cancelled until something sets it.
        /// </summary>
        private bool isContinueVerification;
        
        public bool isStartDialog;
        
        /// <summary>
        /// Volatile, so a thread never reads a stale cached copy. Run sets it to true only when a
        /// non-empty analysis Guid came from the Results Manager.
        /// </summary>
        public volatile bool isInTransaction;
        
        private bool isHandledDialogEvents;
        private bool isHandledApplicationEvents;
        private bool isAnyDocumentOpened;

        private bool isModelChanged;
        #endregion

        #region Visualizer Settings
        private const int InternalTimerPeriod = 300;
        private bool isDialogKeepSelectionForAnalysisChanged = true;
        private object syncDialogDataSet = new object();
        private object syncVisualizerRegularData = new object();
        private object syncVisualizerComplementaryData = new object();
        private bool isHandledNotificationEvents = true;
        #endregion

        #region Properties
        private ResultsExplorerClass.EActionExternal externalAction;
        private ManualResetEvent externalActionSignalFinished;
        private object externalActionArgs;
        private ExternalEventHandler externalEventHandler;
        private ExternalEvent externalEvent;
        private ResultsBuilderExternalEvent resultsBuilderExternalEvent;

        public Document RevitDocument { get; set; }
        public View RevitView { get; set; }
        public UIApplication RevitAppExtEvent;
        public Guid guidExtEvent;
        public Dictionary<string, string> DataModelExtEvent = new Dictionary<string, string>();
        // analysis Path, analysis name, analysis Guid
        public Dictionary<string, Dictionary<Guid, string>> DataAnalysisExtEvent =
            new Dictionary<string, Dictionary<Guid, string>>();
        // The same analysis might be present in different models
        public Dictionary<Guid, DialogDataProject.AnalysisParameters> DataAnalysisParametersExtEvent =
            new Dictionary<Guid, DialogDataProject.AnalysisParameters>();

        /// <summary>
        /// Exposes the handler object that the constructor creates; this class never replaces it
        /// afterwards.
        /// </summary>
        public ResultsBuilderExternalEvent ResultsBuilderExternalEvent
        {
            get { return resultsBuilderExternalEvent; }
        }

        /// <summary>
        /// The Revit external event created in the constructor around External_OnRaiseEvent;
        /// raising it runs that handler in Revit's API context.
        /// </summary>
        public ExternalEvent ExternalEvent
        {
            get { return externalEvent; }
        }
        #endregion

        #region IWin32Window
        /// <summary>
        /// Implements IWin32Window with the main window of the host process, so
        /// Dialog_ResultsForm.Show(this) makes that window the form's owner.
        /// </summary>
        public IntPtr Handle
        {
            get { 
                 return  Process.GetCurrentProcess().MainWindowHandle;
            } 
        }
        #endregion

        private const string ProjectAnalysisStatusFilter = "complete";

        /// <summary>
        /// Static entry point that does nothing when no instance exists.
        /// </summary>
        internal static void PanelUICmdApply()
        {
            if (Instance != null)
            {
                Instance.Visualizer_Apply();
            }
        }

        // DATA CACHE
        internal static Dictionary<string, DialogDataProject> DataCacheProject { get; set; }

        internal static Dictionary<Guid, Sdx.SdxHeader> DataCacheSdxHeader { get; set; }

        /// <summary>
        /// Outer key is the project key, inner key is the view key; the removal and update methods
        /// below keep this two-level layout.
        /// </summary>
        internal static Dictionary<string, Dictionary<string, DialogDataView>> DataCacheView { get; set; }

        protected internal static Dictionary<string, Controls.VerificationTablePanel.VerificationData> DataCacheVerification { get; set; }

        /// <summary>
        /// Creates only the dictionaries that are still null, each under its own lock, so a later
        /// instance keeps data cached by an earlier one.
        /// </summary>
        internal static void DataCache_Initialize()
        {
            lock (syncDataCacheProject)
            {
                if (DataCacheProject == null)
                {
                    DataCacheProject = new Dictionary<string, DialogDataProject>();
                }
            }
            lock (syncDataCacheSdxHeader)
            {
                if (DataCacheSdxHeader == null)
                {
                    DataCacheSdxHeader = new Dictionary<Guid, Sdx.SdxHeader>();
                }
            }
            lock (syncDataCacheView)
            {
                if (DataCacheView == null)
                {
                    DataCacheView = new Dictionary<string, Dictionary<string, DialogDataView>>();
                }
            }
            lock (syncDataCacheVerification)
            {
                if (DataCacheVerification == null)
                {
                    DataCacheVerification = new Dictionary<string, Controls.VerificationTablePanel.VerificationData>();
                }
            }
        }

        /// <summary>
        /// Returns early when IsNullOrEmpty reports the cache as null or empty, and a path that is
        /// not cached is simply ignored.
        /// </summary>
        internal static void DataCache_RemoveVerification(string path)
        {
            lock (syncDataCacheVerification)
            {
                if (DataCacheVerification.IsNullOrEmpty())
                {
                    return;
                }
                if (DataCacheVerification.ContainsKey(path))
                {
                    DataCacheVerification.Remove(path);
                }
            }
        }
        internal static void DataCache_RemoveProject(string keyProject)
        {
            lock (syncDataCacheProject)
            {
                if (DataCacheProject.IsNullOrEmpty())
                {
                    return;
                }
                if (DataCacheProject.ContainsKey(keyProject))
                {
                    DataCacheProject.Remove(keyProject);
                }
            }
        }

        /// <summary>
        /// Drops all cached views of one project at once, together with the project's inner
        /// dictionary.
        /// </summary>
        internal static void DataCache_RemoveView(string keyProject)
        {
            lock (syncDataCacheView)
            {
                if (DataCacheView.IsNullOrEmpty())
                {
                    return;
                }
                if (DataCacheView.ContainsKey(keyProject))
                {
                    DataCacheView.Remove(keyProject);
                }
            }
        }

        /// <summary>
        /// Removes a single view but leaves the project's inner dictionary in place, even if that
        /// leaves it empty.
        /// </summary>
        internal static void DataCache_RemoveView(string keyProject, string keyView)
        {
            lock (syncDataCacheView)
            {
                if (DataCacheView.IsNullOrEmpty())
                {
                    return;
                }
                if (DataCacheView.ContainsKey(keyProject) && DataCacheView[keyProject].ContainsKey(keyView))
                {
                    DataCacheView[keyProject].Remove(keyView);
                }
            }
        }

        /// <summary>
        /// Drops every SDX header whose CurrentPackageName equals the analysis selected in any
        /// cached view of the project. It matches on the header field, not on the dictionary key.
        /// Example: views A and B select g1 and g2, so headers naming g1 or g2 go and all others
        /// stay. The method reads the view cache, so it must run before DataCache_RemoveView for
        /// the same project; otherwise nothing is found and no header is dropped.
        /// </summary>
        internal static void DataCache_RemoveAnalysisByViewInProject(string keyProject)
        {
            lock (syncDataCacheSdxHeader)
            {
                if (DataCacheSdxHeader.IsNullOrEmpty())
                {
                    return;
                }
                if (DataCacheView.ContainsKey(keyProject))
                {
                    List<Guid> analysisIds = new List<Guid>();
                    foreach (var viewData in DataCacheView[keyProject])
                    {
                        analysisIds.Add(viewData.Value.SelectedAnalysisId);
                    }
                    // Builds a new filtered dictionary and replaces the static reference rather
                    // than removing entries in place.
                    DataCacheSdxHeader = DataCacheSdxHeader.Where(data => !analysisIds.Contains(data.Value.CurrentPackageName))
                                                           .ToDictionary(item => item.Key, item => item.Value);
                }
            }
        }

        /// <summary>
        /// Rebuilds the project's inner dictionary without the views whose selected analysis is
        /// idAnalysis. Other projects are untouched.
        /// </summary>
        internal static void DataCache_RemoveViewByAnalysis(string keyProject, Guid idAnalysis)
        {
            lock (syncDataCacheView)
            {
                if (DataCacheView.IsNullOrEmpty())
                {
                    return;
                }
                if (DataCacheView.ContainsKey(keyProject))
                {
                    DataCacheView[keyProject] = DataCacheView[keyProject].Where(data => !data.Value.SelectedAnalysisId.Equals(idAnalysis))
                                                                         .ToDictionary(item => item.Key, item => item.Value);
                }
            }
        }

        /// <summary>
        /// A null or empty path is ignored. The indexer overwrites an existing entry instead of
        /// throwing on a duplicate key, and the cache is created first if it is still null.
        /// </summary>
        internal static void DataCache_UpdateVerification(string path, Controls.VerificationTablePanel.VerificationData data)
        {
            if (String.IsNullOrEmpty(path))
            {
                return;
            }
            lock (syncDataCacheVerification)
            {
                if (DataCacheVerification == null)
                {
                    DataCacheVerification = new Dictionary<string, Controls.VerificationTablePanel.VerificationData>();
                }
                DataCacheVerification[path] = data;
            }
        }

        /// <summary>
        /// Same rules as the verification update: an empty key is ignored, an existing entry is
        /// overwritten, and the cache is created when it is null.
        /// </summary>
        internal static void DataCache_UpdateProject(string keyProject, DialogDataProject data)
        {
            if (String.IsNullOrEmpty(keyProject))
            {
                return;
            }
            lock (syncDataCacheProject)
            {
                if (DataCacheProject == null)
                {
                    DataCacheProject = new Dictionary<string, DialogDataProject>();
                }
                DataCacheProject[keyProject] = data;
            }
        }

        /// <summary>
        /// Unlike the other updates, this does not check the key, so Guid.Empty is stored like any
        /// other analysis id.
        /// </summary>
        internal static void DataCache_UpdateSdxHeader(Guid analysisId, Sdx.SdxHeader data)
        {
            lock (syncDataCacheSdxHeader)
            {
                if (DataCacheSdxHeader == null)
                {
                    DataCacheSdxHeader = new Dictionary<Guid, Sdx.SdxHeader>();
                }
                DataCacheSdxHeader[analysisId] = data;
            }
        }

        /// <summary>
        /// Adds the project's inner dictionary on first use. It stores a new DialogDataView built
        /// from data rather than data itself, and DataCache_GetView likewise hands out a new
        /// instance built from the cached one.
        /// </summary>
        internal static void DataCache_UpdateView(string keyProject, string keyView, DialogDataView data)
        {
            if (String.IsNullOrEmpty(keyProject) || String.IsNullOrEmpty(keyView))
            {
                return;
            }
            lock (syncDataCacheView)
            {
                if (DataCacheView == null)
                {
                    DataCacheView = new Dictionary<string, Dictionary<string, DialogDataView>>();
                }
                if (!DataCacheView.ContainsKey(keyProject))
                {
                    DataCacheView.Add(keyProject, new Dictionary<string, DialogDataView>());
                }
                DataCacheView[keyProject][keyView] = new DialogDataView(data);
            }
        }

        internal static Controls.VerificationTablePanel.VerificationData DataCache_GetVerification(string path)
        {
            // The null check happens before taking the lock; a missing path yields null, not an
            // exception.
            if (DataCacheVerification == null)
            {
                return null;
            }
            lock (syncDataCacheVerification)
            {
                Controls.VerificationTablePanel.VerificationData result;
                if (DataCacheVerification.TryGetValue(path, out result))
                    return result;
                return null;
            }
        }

        internal static DialogDataProject DataCache_GetProject(string keyProject)
        {
            if (DataCacheProject == null)
            {
                return null;
            }
            lock (syncDataCacheProject)
            {
                DialogDataProject result;
                if (DataCacheProject.TryGetValue(keyProject, out result))
                    return result;
                return null;
            }
        }

        internal static Sdx.SdxHeader DataCache_GetSdxHeader(Guid analysisId)
        {
            if (DataCacheSdxHeader == null)
            {
                return null;
            }
            lock (syncDataCacheSdxHeader)
            {
                Sdx.SdxHeader result;
                if (DataCacheSdxHeader.TryGetValue(analysisId, out result))
                    return result;
                return null;
            }
        }

        /// <summary>
        /// Returns null when the cache is null, when either key is null or empty, or when the
        /// project or the view is not cached.
        /// </summary>
        internal static DialogDataView DataCache_GetView(string keyProject, string keyView)
        {
            if (DataCacheView == null)
            {
                return null;
            }
            if (String.IsNullOrEmpty(keyProject) || String.IsNullOrEmpty(keyView))
            {
                return null;
            }
            lock (syncDataCacheView)
            {
                if (DataCacheView.ContainsKey(keyProject))
                {
                    if (DataCacheView[keyProject].ContainsKey(keyView))
                    {
                        return new DialogDataView(DataCacheView[keyProject][keyView]);
                    }
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns false when the cache is null or empty or when either key is missing, and true
        /// only when both levels contain the keys.
        /// </summary>
        internal static bool ViewInCache(string keyProject, string keyView)
        {
            bool viewIsInCache = false;
            lock (syncDataCacheView)
            {
                if (DataCacheView.IsNullOrEmpty())
                {
                    return viewIsInCache;
                }
                if (DataCacheView.ContainsKey(keyProject) && DataCacheView[keyProject].ContainsKey(keyView))
                {
                    viewIsInCache = true;
                }
            }
            return viewIsInCache;
        }

        /// <summary>
        /// Counts cached views that have at least one checked result, plus the one named view when
        /// it has none. Example: P1/V1 has 2 checked results, while P1/V2 and P2/V3 have 0. A call
        /// with ("P1","V2") gives 2, and a call without arguments gives 1. The named view counts
        /// only if it is in the cache.
        /// </summary>
        internal static int DataCache_GetResViewNumber(string keyProject = null, string keyView = null)
        {
            int views = 0;
            if (DataCacheView == null)
            {
                return views;
            }
            lock (syncDataCacheView)
            {
                foreach (KeyValuePair<string, Dictionary<string, DialogDataView>> viewByProj in DataCacheView)
                {
                    foreach (KeyValuePair<string, DialogDataView> viewData in viewByProj.Value)
                    {
                        DialogDataView data = viewData.Value;
                        if (data.GetCheckedResults().Count > 0)
                        {
                            views++;
                        }
                        else
                        {
                            if (keyProject != null && keyView != null && viewByProj.Key == keyProject && viewData.Key == keyView)
                            {
                                views++;
                            }
                        }
                    }
                }
            }
            return views;
        }

        #region Main Dialog Data

        protected Forms.AvfSelectResultForm Dialog_ResultsForm { get; set; }

        public DialogDataSet Dialog_DataSet { get; set; }

        protected bool Dialog_IsVerificationPanelSet { get; set; }
        #endregion

        #region Public

        /// <summary>
        /// This method is invoked by the Results Manager manage after it has initiated a new analysis in Results Builder.
        /// </summary>
        /// <returns>Guid of the analysis being created</returns>
        public Guid GuidToResultsManger()
        {
            // indicates that Results Builder was invoked from Results manager
            // and it should select this analysis name
            if (Dialog_DataSet.View == null)
                return Guid.Empty;
            else
                return Dialog_DataSet.View.SelectedAnalysisId;
        }

        /// <summary>
        /// Results Manager is going to select one of the existing analysis. Results Builder receives Guid of the analysis
        /// and selects it.
        /// </summary>
        public Guid GuidFromResultsManger { get; set; }
        #endregion

        #region Life cycle
        /// <summary>
        /// The setup order matters. Culture and caches come first. The external event is created
        /// while still in Revit's API context, which Revit requires for ExternalEvent.Create.
        /// Queues, form and data set follow, and dialog handlers are attached before the form is
        /// shown.
        /// </summary>
        protected ResultsExplorerClass()
        {
            Visualizer_UseSelection = true;
            Addin.StartUpApp.ForceCultureInfo();
            DataCache_Initialize();

            //Actions performed in external events mode
            externalEventHandler = new ExternalEventHandler(External_OnRaiseEvent);
            externalEvent = ExternalEvent.Create(this.externalEventHandler);
            //Actions performed in resultsbuilder external events mode
            resultsBuilderExternalEvent = new ResultsBuilderExternalEvent();

            eventHighPriorityQueue = new Queue<InternalEvent>();
            eventLowPriorityQueue = new Queue<InternalEvent>();

            Dialog_ResultsForm = new Forms.AvfSelectResultForm();
            Dialog_DataSet = new DialogDataSet();

            OnEvent_SetResultsDialogEventsHandlers(true);

            Dialog_IsVerificationPanelSet = false;

            isModelChanged = false;
            // When the new explorer mode is active the form is never shown, so Run later fails
            // with Dialog_CannotGetDialog because it requires a visible form.
            if (!DebugModeHelper.IsNewResultsExplorer())
            {
                Dialog_ResultsForm.Show(this);
            }
        }

        /// <summary>
        /// Disposes the timer and the form and sets both to null, so a second call finds nothing to
        /// dispose.
        /// </summary>
        public void Dispose()
        {
            if (QueueTimer != null)
            {
                QueueTimer.Dispose();
            }
            QueueTimer = null;

            if (Dialog_ResultsForm != null && !Dialog_ResultsForm.IsDisposed)
            {
                Dialog_ResultsForm.Dispose();
            }
            Dialog_ResultsForm = null;
        }
        #endregion

        #region Run
        protected internal Result Run(Document document, View view, Guid analysisFromManager, ref string message)
        {
            // The dialog must exist, be undisposed and be visible; otherwise the message is set
            // for the caller and Run reports Failed without touching any state.
            if (Dialog_ResultsForm == null || Dialog_ResultsForm.IsDisposed || !Dialog_ResultsForm.Visible)
            {
                message = Resources.Resources.Dialog_CannotGetDialog;
                return Result.Failed;
            }

            Dialog_ResultsForm.RevitDocument = document;

            GuidFromResultsManger = analysisFromManager;
            // A non-empty Guid from the Results Manager marks a transaction in progress.
            // Dialog_OnChangedDocumentView also treats that Guid as a reason to reload the
            // project.
            isInTransaction = (GuidFromResultsManger != Guid.Empty);

            Dialog_ResultsForm.Focus();

            Dialog_OnChangedDocumentView(document, view);
            // Set only after the call, which compares the previous document with this one to
            // detect a project change.
            RevitDocument = document;

            return Result.Succeeded;
        }
        #endregion

        #region Dialog
        protected bool Dialog_IsVisible()
        {
            return Dialog_ResultsForm != null && !Dialog_ResultsForm.IsDisposed && Dialog_ResultsForm.Visible;
        }

        public void Dialog_Focus()
        {
            if (Dialog_IsVisible())
            {
                Dialog_ResultsForm.Focus();
            }
        }

        protected bool Dialog_IsVerificationCancelled()
        {
            return !isContinueVerification;
        }

        /// <summary>
        /// Picks the least work needed after a document or view switch. Example: same document,
        /// project and view data already loaded, no manager Guid, and a different view object gives
        /// a view reload only. With nothing changed, only the grid is shown again and the pending
        /// internal event is signalled finished.
        /// </summary>
        protected virtual void Dialog_OnChangedDocumentView(Document document, View view)
        {
            try
            {
                // Reading PathName checks that the document is still valid. If it throws
                // InvalidObjectException, the waiting internal event is released and nothing else
                // runs.
                string pathName = document.PathName;
            }
            catch (InvalidObjectException)
            {
                InternalEvent_SignalFinished();
                return;
            }

            isAnyDocumentOpened = true;
            // The project counts as changed for a different document object, or while project or
            // view data is still missing, which is the case on the first run.
            bool isProjectChanged = !ReferenceEquals(RevitDocument, document) || Dialog_DataSet.Project == null || Dialog_DataSet.View == null;
            RevitDocument = document;

            // Removing before adding leaves exactly one subscription for each handler, although
            // this runs on every switch. Removing a handler that is not attached does nothing in
            // C#.
            ResultsAccess.PackagesStatusChanged -= ResultsAccess_PackagesStatusChanged;
            ResultsAccess.PackagesStatusChanged += ResultsAccess_PackagesStatusChanged;
            RemoteResultsAccess.ResultsDescriptorsChanged -= RemoteResultsAccess_ResultsDescriptorsChanged;
            RemoteResultsAccess.ResultsDescriptorsChanged += RemoteResultsAccess_ResultsDescriptorsChanged;
            ResultsAccess.PackagesAdded -= ResultsAccess_PackagesAdded;
            ResultsAccess.PackagesAdded += ResultsAccess_PackagesAdded;
            ResultsAccess.PackagesDeleted -= ResultsAccess_PackagesDeleted;
            ResultsAccess.PackagesDeleted += ResultsAccess_PackagesDeleted;
            ResultsAccess.PackagesModified -= ResultsAccess_PackedModified;
            ResultsAccess.PackagesModified += ResultsAccess_PackedModified;

            bool isViewChanged = !ReferenceEquals(RevitView, view);
            RevitView = view;

            Dialog_TryToInvoke(new Action(Dialog_SetCaption));

            // A pending manager Guid forces a full project reload even for the same document. The
            // Guid is cleared afterwards so the next switch does not reload again.
            if (isProjectChanged || GuidFromResultsManger != Guid.Empty)
            {
                Dialog_TryToInvoke(new DelegateToSetText(Dialog_ResultsForm.SetStatusText), new object[] { Resources.Resources.Dialog_Connecting });
                Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetGridPanelVisible), new object[] { false });
                Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetVerificationPanelVisible), new object[] { false });
                Dialog_OnShowProject();
                GuidFromResultsManger = Guid.Empty;
                return;
            }

            if (isViewChanged)
            {
                Dialog_OnShowView();
                return;
            }

            Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetGridPanelVisible), new object[] { true });
            InternalEvent_SignalFinished();
        }

        public void UpdateDataSetViewData()
        {
            Dialog_OnShowView();
        }
        #endregion

        #region Results events
        /// <summary>
        /// Only error events are handled, with a message box and a finish signal; every other event
        /// type is ignored.
        /// </summary>
        public void ResultsProvidersEventsManager_ProviderEvent(object sender, ResultsProviderEventArgs e)
        {
            if (e.EventType == ResultsProviderEventType.Error)
            {
                System.Windows.Forms.MessageBox.Show(String.Format("Description =   {0}", e.Message.Description));
                InternalEvent_SignalFinished();
            }
        }

        /// <summary>
        /// For added descriptors the event's document becomes RevitDocument before each one is
        /// passed on as a completed analysis. Removed ones are passed on with their model name, and
        /// other actions are ignored.
        /// </summary>
        public void RemoteResultsAccess_ResultsDescriptorsChanged(object sender, ResultsDescriptorsChangedEventArgs e)
        {
            switch (e.Action)
            {
                case ResultsDescriptorsChangedAction.Added:
                    RevitDocument = e.Document;
                    foreach (ResultsPackageDescriptor descriptor in e.Descriptors)
                    {
                        OnEvent_Revit_AnalysisCompleted(e.Document.PathName, descriptor.ModelName, descriptor.PackageGuid, descriptor.AnalysisName);
                    }
                    break;
                case ResultsDescriptorsChangedAction.Removed:
                    foreach (ResultsPackageDescriptor descriptor in e.Descriptors)
                    {
                        OnEvent_Revit_AnalysisRemoved(e.Document, e.Document.PathName, descriptor.ModelName, descriptor.PackageGuid);
                    }
                    break;
            }
        }

        /// <summary>
        /// The model name is found by searching the loaded project's analyses for the package Guid,
        /// and the first model that lists it wins. When no model lists it, String.Empty is passed
        /// on.
        /// </summary>
        public void ResultsAccess_PackagesDeleted(object sender, PackagesDeletedEventArgs e)
        {
            foreach (Guid packageId in e.PackageGuids)
            {
                string modelName = String.Empty;
                foreach (string model in Dialog_DataSet.Project.DataAnalysis.Keys)
                {
                    if (Dialog_DataSet.Project.DataAnalysis[model].Keys.Contains(packageId))
                    {
                        modelName = model;
                        break;
                    }
                }
                OnEvent_Revit_AnalysisRemoved(e.Document, e.Document.PathName, modelName, packageId);
            }
        }

        /// <summary>
        /// Any exception is logged together with the event's document and is not rethrown;
        /// e?.Document keeps the log call working when e is null.
        /// </summary>
        public void ResultsAccess_PackagesStatusChanged(object sender, PackagesStatusChangedEventArgs e)
        {
            try
            {
                ResultsAccess resultsAccess = ResultsAccess.CreateResultsAccess(e.Document);
                foreach (Guid packageId in e.PackageGuids)
                {
                    ResultsPackage package = resultsAccess.GetResultsPackage(packageId);
                    foreach (ResultsPackage resultsPackage in resultsAccess.ResultsPackages)
                    {
                        OnEvent_Revit_AnalysisChanged(packageId);
                    }
                }
            }
            catch (Exception ex)
            {
                Addin.ResultsCmdInterface.LogException("ResultsAccess_PackagesStatusChanged", ex, e?.Document);
            }
        }

        /// <summary>
        /// Each new package is looked up to get its model and analysis names. Because the loop is
        /// inside the try, one failing lookup logs the exception and skips the remaining Guids.
        /// </summary>
        public void ResultsAccess_PackagesAdded(object sender, PackagesAddedEventArgs e)
        {
            try
            {
                ResultsAccess resultsAccess = ResultsAccess.CreateResultsAccess(e.Document);
                foreach (Guid packageId in e.PackageGuids)
                {
                    ResultsPackage package = resultsAccess.GetResultsPackage(packageId);
                    OnEvent_Revit_AnalysisCompleted(e.Document.PathName, package.ModelName, package.GUID, package.AnalysisName);
                }
            }
            catch (Exception ex)
            {
                Addin.ResultsCmdInterface.LogException("ResultsAccess_PackagesAdded", ex, e?.Document);
            }
        }

        /// <summary>
        /// Same lookup and failure behaviour as for added packages, but forwarded as a
        /// modification.
        /// </summary>
        public void ResultsAccess_PackedModified(object sender, PackagesModifiedEventArgs e)
        {
            try
            {
                ResultsAccess resultsAccess = ResultsAccess.CreateResultsAccess(e.Document);
                foreach (Guid packageId in e.PackageGuids)
                {
                    ResultsPackage package = resultsAccess.GetResultsPackage(packageId);
                    OnEvent_Revit_AnalysisModified(e.Document.PathName, package.ModelName, package.GUID, package.AnalysisName);
                }
            }
            catch (Exception ex)
            {
                Addin.ResultsCmdInterface.LogException("ResultsAccess_PackedModified", ex, e?.Document);
            }
        }
        #endregion

        #region Utilities
        protected static void HandleException(Exception ex)
        {
            HandleError(ex.Message);
        }

        /// <summary>
        /// Passing true for debugOnly suppresses the dialog completely; only false shows the error.
        /// </summary>
        protected static void HandleError(string error, bool debugOnly)
        {
            if (!debugOnly)
            {
                HandleError(error);
            }
        }
        protected static void HandleError(string error)
        {
            HandleMessage(new KeyValuePair<string, string>(ResultsExplorer.Resources.Resources.String_CaptionError, error));
        }

        protected static void HandleWarning(string warning)
        {
            HandleMessage(new KeyValuePair<string, string>(ResultsExplorer.Resources.Resources.String_CaptionWarning, warning));
        }

        protected static void HandleMessage(KeyValuePair<string, string> message)
        {
            RunTaskDialog(message.Key, message.Value);
        }
        /// <summary>
        /// Warns first. When an instance exists, it closes the form through Dialog_TryToInvoke and
        /// releases the waiting internal event; without an instance only the warning is shown.
        /// </summary>
        protected static void HandleSignedOut(object args)
        {
            HandleMessage(new KeyValuePair<string, string>(ResultsExplorer.Resources.Resources.String_CaptionWarning, ResultsExplorer.Resources.Resources.Info_SignedOut));
            if (Instance != null)
            {
                Instance.Dialog_TryToInvoke(new Action(Instance.Dialog_ResultsForm.Close));
                Instance.InternalEvent_SignalFinished();
            }
        }
        /// <summary>
        /// Errors and warnings both use the warning icon and a single Close button. Setting
        /// TitleAutoPrefix to false makes Revit show the title exactly as given.
        /// </summary>
        protected static TaskDialogResult RunTaskDialog(string title, string message)
        {
            TaskDialog dlg = new TaskDialog(title);
            dlg.TitleAutoPrefix = false;
            dlg.MainIcon = TaskDialogIcon.TaskDialogIconWarning;
            dlg.CommonButtons = TaskDialogCommonButtons.Close;
            dlg.MainInstruction = message;
            dlg.TitleAutoPrefix = false;
            TaskDialogResult result = dlg.Show();
            return result;
        }

        /// <summary>
        /// Opens Revit's contextual help by context id and then signals the internal event
        /// finished, so any caller waiting on it is released.
        /// </summary>
        protected void RunHelp(object myUrl)
        {
            ContextualHelp contextualHelp = new ContextualHelp(ContextualHelpType.ContextId, "CONC_RESULTS_EXPLORER_DIALOG");

            contextualHelp.Launch();
            InternalEvent_SignalFinished();
        }
        #endregion
    }
}
