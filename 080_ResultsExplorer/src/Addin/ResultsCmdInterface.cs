/*
 * Singleton that drives the results explorer for both the dockable panel and the dialog. The entry
 * methods create or reuse a ResultsExplorerClass instance held in a static field. They load the
 * project and view data for the active document with OnShowProject; ConnectResults then subscribes
 * to the static results-package events, and SetCurrentRes copies package data into HostInteropData
 * for the panel. UpdateResultExplorer repeats that refresh after a document or view change, but
 * only while the panel is shown. The static getters read the stored explorer instance, so they
 * depend on one of the entry methods having run first.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Explorer;
using ResultsExplorer.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ResultsExplorer.Addin
{
    public class ResultsCmdInterface
    {
        /// <summary>
        /// Records an exception into the Revit journal so that we can see details about the 
        /// problem if the customer provides their journal.
        /// </summary>
        /// <param name="functionId"></param>
        /// <param name="exception"></param>
        /// <param name="doc"></param>
        internal static void LogException(string functionId, System.Exception exception, Document doc = null)
        {
            // Journal writing is wrapped so that a failure while logging never reaches the caller;
            // with no document, nothing is written.
            try
            {
                if (doc != null)
                {
                    doc.Application.WriteJournalComment("Results Explorer Error:"
                        + functionId
                        + " - "
                        + exception.ToString(), true
                        );
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true when the panel apply step completes and false after logging the exception;
        /// because no document is passed, that log call writes nothing to the journal.
        /// </summary>
        internal static bool PanelUIApply()
        {
            try
            {
                ResultsExplorerClass.PanelUICmdApply();
                return true;
            }
            catch (Exception ex2)
            {
                ResultsCmdInterface.LogException("PanelUIApply", ex2, null);
            }
            return false;
        }

        /// <summary>
        /// Both fields are static. CurrentInstance is the one object GetInstance returns.
        /// ResultsExplorerInstance is the explorer every getter below reads, and it is set by
        /// RE_PanelExecute, RE_DialogExecute or UpdateResultExplorer.
        /// </summary>
        private static ResultsCmdInterface CurrentInstance = null;
        private static ResultsExplorerClass ResultsExplorerInstance = null;

        public Document Doc { get; set; }

        /// <summary>
        /// Creates the single instance on the first call and returns that same object on every
        /// later call.
        /// </summary>
        public static ResultsCmdInterface GetInstance()
        {
            if (CurrentInstance == null)
            {
                CurrentInstance = new ResultsCmdInterface();
            }
            return CurrentInstance;
        }

        public static DialogDataView GetDataView()
        {
            return GetInstance().DataView;
        }

        public static View GetCurrentView()
        {
            return ResultsExplorerInstance.RevitView;
        }

        public static Document GetCurrentDoc()
        {
            return ResultsExplorerInstance.RevitDocument;
        }

        /// <summary>
        /// Replaced on each ConnectResults call, and set to null when that call gets no document.
        /// </summary>
        private Autodesk.Revit.DB.ResultsBuilder.RemoteResults.RemoteResultsAccess remoteResultsAccess;

        public static ResultsExplorerClass ResultsExplorerCurrInstance
        {
            get
            {
                return ResultsExplorerInstance;
            }
        }

        public static ResultsBuilderExternalEvent GetResultsBuilderExternalEvent()
        {
            return ResultsExplorerInstance.ResultsBuilderExternalEvent;
        }
        /// <summary>
        /// Loads project and view data for the explorer's document into Dialog_DataSet. With
        /// ignoreManager false, the cached project is tried first. Its view comes from the cache by
        /// the view's UniqueId, or is computed when that lookup misses or when a results manager
        /// guid is set. When no project is cached, or when ignoreManager is true, the verified
        /// reader runs instead.
        /// </summary>
        public void OnShowProject(bool ignoreManager = false)
        {
            bool rtn = true;
            DialogDataProject prj = null;
            DialogDataView view = null;
            try
            {
                // Cleared first so a failed load does not leave the project or view of an earlier
                // document in place.
                ResultsExplorerInstance.Dialog_DataSet.Project = null;
                ResultsExplorerInstance.Dialog_DataSet.View = null;

                bool ProjectInCache = false;
                if (!ignoreManager)
                {
                    ProjectInCache = ResultsExplorerInstance.Dialog_ReadDataProjectFromCache(
                        ResultsExplorerInstance.RevitDocument,
                        ResultsExplorerInstance.RevitDocument.PathName, out prj);
                    rtn = ProjectInCache;
                    // Use project from cache if available
                    if (rtn)
                    {
                        {
                            if (ResultsExplorerInstance.GuidFromResultsManger.IsNullOrEmpty())
                            {
                                // A null RevitView short-circuits here: view stays null while rtn
                                // stays true, so the project is stored with no view.
                                if (ResultsExplorerInstance.RevitView == null || ResultsExplorerInstance.Dialog_ReadDataViewFromCache(prj, ResultsExplorerInstance.RevitView.UniqueId.ToString(), out view))
                                {

                                }
                                else
                                {
                                    // for some reason, didn't have data in cache, get it for current view
                                    rtn = ResultsExplorerInstance.Project_GetDialogDataView(prj, out view);
                                }
                            }
                            else
                                rtn = ResultsExplorerInstance.Project_GetDialogDataView(prj, out view);
                        }
                    }
                }
                // ProjectInCache stays false when ignoreManager is true, so this verified read
                // runs in that case.
                if (!ProjectInCache)
                {
                    // isInTransaction is set to ignoreManager for the verified read only and
                    // restored when the read returns.
                    bool tmp = ResultsExplorerInstance.isInTransaction;
                    ResultsExplorerInstance.isInTransaction = ignoreManager;
                    rtn = ResultsExplorerInstance.Dialog_ReadDataProjectVerified(ResultsExplorerInstance.RevitDocument.PathName, out prj, out view);
                    ResultsExplorerInstance.isInTransaction = tmp;
                }
                if (rtn)
                {
                    ResultsExplorerInstance.Dialog_DataSet.Project = prj;
                    // Stores the loaded project in the shared data cache under its Id.
                    Explorer.ResultsExplorerClass.DataCache_UpdateProject(prj.Id, ResultsExplorerInstance.Dialog_DataSet.Project);
                    ResultsExplorerInstance.Dialog_DataSet.View = view;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only traced, not rethrown, so callers continue with whatever the
                // data set held when the throw happened.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Creates or fetches the explorer, binds it to the active document, loads its data and
        /// then shows the panel. A failure during that setup is copied to message and traced, but
        /// the panel is still shown and the result comes from ShowPanelWPFApp.
        /// </summary>
        public Result RE_PanelExecute(ExternalCommandData commandData, ref string message)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            UIControlledApplication app = StartUpApp.GetUIControlledApplication();
            try
            {
                Autodesk.ResultsExplorer.Analytics.ResultsExplorerUIADPAnalytics.Instance.SetApplication(app.ControlledApplication);
                ResultsExplorerInstance = ResultsExplorerClass.Create();
                ResultsExplorerInstance.RevitDocument = doc;
                OnShowProject(false);
            }
            catch (System.Exception ex)
            {
                // ... or provide feedback like the following
                message = ex.Message;
                System.Diagnostics.Trace.WriteLine(message);
            }
            return ShowPanelWPFApp(app, doc, uiDoc);
        }

        /// <summary>
        /// A null UI document is ignored, and nothing happens when no HostInterop exists yet.
        /// </summary>
        public static void SetUIDocument(UIDocument UIdocument)
        {
            if (UIdocument == null)
                return;
            HostInterop hostInterop = HostInteropData.GetHostInterop();
            if (hostInterop != null)
            {
                hostInterop.SetUIDocument(UIdocument);
            }
        }

        /// <summary>
        /// Refreshes the explorer after a document or view change. HostInterop always receives the
        /// new document. The full reload of project data, the event hookup and the result sets run
        /// only while the dockable pane is shown; otherwise an existing explorer only records the
        /// new document and view.
        /// </summary>
        public static void UpdateResultExplorer(Autodesk.Revit.DB.Document document
            , Autodesk.Revit.UI.UIDocument UIdocument
            , Autodesk.Revit.DB.View view)
        {
            if (GetInstance() == null)
                return;
            var uiApp = StartUpApp.GetUIControlledApplication();
            // The pane id is rebuilt from the fixed panel guid and registered with HostInterop
            // again before the pane is queried.
            var dpId = new DockablePaneId(ExplorationPanelData.myPanelID);
            var dockpane = uiApp.GetDockablePane(dpId);
            HostInterop.setDockablePaneId(dpId);

            HostInterop hostInterop = HostInteropData.GetHostInterop();
            if (hostInterop != null)
            {
                hostInterop.UpdateDoc(document, UIdocument, true);
            }

            if (dockpane.IsShown())
            {
                // An explorer is created here only when the pane is visible and none exists yet.
                if(ResultsExplorerInstance == null)
                    ResultsExplorerInstance = ResultsExplorerClass.Create();
                ResultsExplorerInstance.RevitDocument = document;
                ResultsExplorerInstance.RevitView = view;
                ResultsCmdInterface.CurrentInstance.OnShowProject(false);
                ResultsCmdInterface.CurrentInstance.ConnectResults(document);
                ResultsCmdInterface.CurrentInstance.SetCurrentRes(document, UIdocument);
            }
            else
            {
                if(ResultsExplorerInstance != null)
                {
                    ResultsExplorerInstance.RevitDocument = document;
                    ResultsExplorerInstance.RevitView = view;
                }
            }
            System.Console.WriteLine("UpdateResults");
        }

        /// <summary>
        /// Hooks up the results events and fills the result sets before showing the pane. Any
        /// exception is shown in a task dialog instead of being returned, so this method always
        /// reports Succeeded.
        /// </summary>
        public Result ShowPanelWPFApp(UIControlledApplication app
            , Document document
            , UIDocument UIdoc)
        {
            try
            {
                ConnectResults(document);
                SetCurrentRes(document, UIdoc);

                var dpId = new DockablePaneId(ExplorationPanelData.myPanelID);
                var dockpane = app.GetDockablePane(dpId);
                HostInterop.setDockablePaneId(dpId);
                dockpane.Show();
            }
            catch (System.Exception exCEF)
            {
                TaskDialog.Show("Info Message", exCEF.Message);
            }
            return Result.Succeeded;
        }
        /// <summary>
        /// Acts only in the new panel mode, and only for events about the document HostInterop
        /// currently shows, compared by results document unique id. For each package guid in the
        /// event, it finds the matching package and then the result-set entry with the same guid
        /// string. It writes the package's new status only when it differs from the stored one, and
        /// the breaks stop each search at its first match.
        /// </summary>
        public void RemoteResultsAccess_PackagesStatusChanged(object sender, Autodesk.Revit.DB.ResultsBuilder.PackagesStatusChangedEventArgs e)
        {
            if (DebugModeHelper.IsNewResultsExplorer())
            {
                if (HostInteropData.GetHostInterop() == null)
                    return;

                Document doc = HostInteropData.GetHostInterop().GetDocument();
                if(doc == null || e.Document == null || 
                    Autodesk.Revit.DB.ResultsBuilder.ResultsAccess.GetDocumentUniqueId(doc) != Autodesk.Revit.DB.ResultsBuilder.ResultsAccess.GetDocumentUniqueId(e.Document))
                {
                    return;
                }
                ResultsManager.Executor.Localize();
                // A new access object is created from the event's document instead of using the
                // stored field.
                Autodesk.Revit.DB.ResultsBuilder.RemoteResults.RemoteResultsAccess remoteResultsAccess = Autodesk.Revit.DB.ResultsBuilder.RemoteResults.RemoteResultsAccess.CreateRemoteResultsAccess(e.Document);
                bool changed = false;
                foreach (var g in e.PackageGuids)
                {
                    foreach (var p in remoteResultsAccess.ResultsPackages)
                    {
                        if (g == p.GUID)
                        {
                            foreach (var d in HostInteropData.GetResSetsData())
                            {
                                if (d.Guid == p.GUID.ToString())
                                {
                                    if (d.Status != p.GetResultsStatus().ToString())
                                    {
                                        HostInteropData.SetResSetsDataStatus(p.GUID, p.GetResultsStatus().ToString());
                                        changed = true;
                                    }
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
        private void RemoteResultsAccess_PackagesAdded(object sender, Autodesk.Revit.DB.ResultsBuilder.PackagesAddedEventArgs e)
        {

        }

        private void RemoteResultsAccess_PackagesDeleted(object sender, Autodesk.Revit.DB.ResultsBuilder.PackagesDeletedEventArgs e)
        {

        }
        public void ResultsProvidersEventsManager_ProviderEvent(object sender, Autodesk.Revit.DB.ResultsBuilder.RemoteResults.ResultsProviderEventArgs e)
        {
        }

        /// <summary>
        /// Performs the same refresh as the start of ShowPanelWPFApp but does not show the pane.
        /// </summary>
        public void ActivateCurrentRes(Document document, UIDocument UIDoc)
        {

            ConnectResults(document);
            SetCurrentRes(document, UIDoc);
        }
        /// <summary>
        /// Each handler is removed before it is added, so repeated calls leave one subscription per
        /// handler on these static events. The removal matches because delegates built from the
        /// same method on the same instance compare equal. Removing a handler that is not
        /// subscribed does nothing.
        /// </summary>
        protected void ConnectResults(Document document)
        {
            Autodesk.Revit.DB.ResultsBuilder.ResultsAccess.PackagesStatusChanged -= new EventHandler<Autodesk.Revit.DB.ResultsBuilder.PackagesStatusChangedEventArgs>(RemoteResultsAccess_PackagesStatusChanged);
            Autodesk.Revit.DB.ResultsBuilder.ResultsAccess.PackagesAdded -= new EventHandler<Autodesk.Revit.DB.ResultsBuilder.PackagesAddedEventArgs>(RemoteResultsAccess_PackagesAdded);
            Autodesk.Revit.DB.ResultsBuilder.ResultsAccess.PackagesDeleted -= new EventHandler<Autodesk.Revit.DB.ResultsBuilder.PackagesDeletedEventArgs>(RemoteResultsAccess_PackagesDeleted);
            Autodesk.Revit.DB.ResultsBuilder.RemoteResults.ResultsProvidersEventsManager.ProviderEvent -= new Autodesk.Revit.DB.ResultsBuilder.RemoteResults.ResultsProvidersEvent(this.ResultsProvidersEventsManager_ProviderEvent);

            if (document != null)
                remoteResultsAccess = Autodesk.Revit.DB.ResultsBuilder.RemoteResults.RemoteResultsAccess.CreateRemoteResultsAccess(document);
            else
                remoteResultsAccess = null;

            Autodesk.Revit.DB.ResultsBuilder.ResultsAccess.PackagesStatusChanged += new EventHandler<Autodesk.Revit.DB.ResultsBuilder.PackagesStatusChangedEventArgs>(RemoteResultsAccess_PackagesStatusChanged);
            Autodesk.Revit.DB.ResultsBuilder.ResultsAccess.PackagesAdded += new EventHandler<Autodesk.Revit.DB.ResultsBuilder.PackagesAddedEventArgs>(RemoteResultsAccess_PackagesAdded);
            Autodesk.Revit.DB.ResultsBuilder.ResultsAccess.PackagesDeleted += new EventHandler<Autodesk.Revit.DB.ResultsBuilder.PackagesDeletedEventArgs>(RemoteResultsAccess_PackagesDeleted);
            Autodesk.Revit.DB.ResultsBuilder.RemoteResults.ResultsProvidersEventsManager.ProviderEvent += new Autodesk.Revit.DB.ResultsBuilder.RemoteResults.ResultsProvidersEvent(this.ResultsProvidersEventsManager_ProviderEvent);
        }

        /// <summary>
        /// Any exception, such as when no explorer has been set yet, makes this return null.
        /// </summary>
        private DialogDataProject DataProject
        {
            get
            {
                try
                {
                    return ResultsExplorerInstance.Dialog_DataSet.Project;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns null for a missing explorer or data set, and for any other exception.
        /// </summary>
        private DialogDataView DataView
        {
            get
            {
                try
                {
                    if (ResultsExplorerInstance == null)
                        return null;

                    if (ResultsExplorerInstance.Dialog_DataSet == null)
                        return null;

                    return ResultsExplorerInstance.Dialog_DataSet.View;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The project and the view must both be present, non-empty by their own IsNullOrEmpty
        /// checks, and valid; otherwise SetCurrentRes does nothing.
        /// </summary>
        private bool IsDataValid()
        {
            if (DialogDataProject.IsNullOrEmpty(DataProject) || DialogDataView.IsNullOrEmpty(DataView))
                return false;
            if (!DataProject.IsValid() || !DataView.IsValid())
                return false;
            return true;
        }


        /// <summary>
        /// Rebuilds the result-set list for the panel from the document's results packages. Every
        /// package adds one base entry. The package whose GUID equals the view's selected analysis
        /// also gets a detailed ResultSetData with load cases, element ids and the view's result
        /// tree. For example, three packages with one selected give three base entries and one
        /// detail record, which is passed on with the view's filter rule and selection. With no
        /// match, no detail is sent, and the health notifier runs at the end in both cases.
        /// </summary>
        protected void SetCurrentRes(Document document, UIDocument UIDoc)
        {
            if (!IsDataValid())
                return;
            string modelStringId = DataView.SelectedModelId;
            System.Collections.Generic.Dictionary<System.Guid, string> dictAnalysis = DataProject.DataAnalysis[modelStringId];
            System.Guid selectedAnalysisId = DataView.SelectedAnalysisId;

            // Cleared before the loop so entries from an earlier call or document do not remain.
            HostInteropData.ClearResSetsData();

            Autodesk.Revit.DB.ResultsBuilder.RemoteResults.RemoteResultsAccess remoteResultsAccess = Autodesk.Revit.DB.ResultsBuilder.RemoteResults.RemoteResultsAccess.CreateRemoteResultsAccess(document);

            ResultSetData resData = null;

            foreach (var p in remoteResultsAccess.ResultsPackages)
            {
                if (p.GUID == selectedAnalysisId)
                {
                    resData = new ResultSetData();
                    resData.ModelName = p.ModelName;
                    resData.ResultName = p.Name;
                    resData.AnalysisName = p.AnalysisName;
                    resData.ResultType = p.ResultsPackageType.ToString();
                    // The DateTime part is formatted with the current culture.
                    resData.CreationTime = p.CreationTime.DateTime.ToString();
                    resData.Status = p.GetResultsStatus().ToString();
                    resData.ResultVendor = p.ProviderName;
                    
                    // Load case and element ids are flattened to their plain numeric values for
                    // the panel.
                    resData.LoadCaseIds = p.LoadCaseIds.Select(lc => lc.Value).ToArray();
                    resData.ElementIds = p.ElementIds.Select(id => id.Value).ToArray();

                    {
                        List<DialogGridTreeResult> dialogGridTreeResults =
                            ResultsExplorerInstance.Dialog_DataSet.View.Result;
                        resData.ResultDataJson = dialogGridTreeResults;
                    }
                }
                {
                    ResultSetBaseData resBData = new ResultSetBaseData();
                    resBData.Guid = p.GUID.ToString();
                    resBData.ModelName = p.ModelName;
                    resBData.ResultName = p.Name;
                    resBData.AnalysisName = p.AnalysisName;
                    resBData.ResultType = p.ResultsPackageType.ToString();
                    resBData.CreationTime = p.CreationTime.DateTime.ToString();
                    resBData.Status = p.GetResultsStatus().ToString();
                    resBData.ResultVendor = p.ProviderName;
                    HostInteropData.AddResSetData(resBData);
                }
            }

            if (resData != null && ResultsExplorerInstance != null && ResultsExplorerInstance.Dialog_DataSet != null)
            {
                HostInteropData.SetResData(resData, document, UIDoc,
                    ResultsExplorerInstance.Dialog_DataSet.View.FilterRule, ResultsExplorerInstance.Dialog_DataSet.View.FilterSele);
            }
            HostInteropResultsHealthHelper.Notify(document);
        }


        /// <summary>
        /// Opens the dialog version. The culture is forced first, then Doc and the shared explorer
        /// are set from the active document. Run receives the item guid last given to
        /// OnSelectedResultsItemGuid, or Guid.Empty if none was given. Exceptions become a Failed
        /// result, with the exception text in message.
        /// </summary>
        public Result RE_DialogExecute(ExternalCommandData commandData, ref string message)
        {
            StartUpApp.ForceCultureInfo();
            Result result = Result.Failed;
            Doc = commandData.Application.ActiveUIDocument.Document;
            try
            {
                ResultsExplorerInstance = ResultsExplorerClass.Create();
                result = ResultsExplorerInstance.Run(commandData.Application.ActiveUIDocument.Document
                    , commandData.Application.ActiveUIDocument.ActiveView
                    , selectedResultsItemGuid
                    , ref message);
            }
            catch (System.Exception ex)
            {
                // ... or provide feedback like the following
                message = ex.Message;
                System.Diagnostics.Trace.WriteLine(message);
                result = Result.Failed;
            }
            return result;
        }

        /// <summary>
        /// Guid.Empty marks that no results item was picked.
        /// </summary>
        public static System.Guid NotSelectedResultsItemGuid = System.Guid.Empty;
        private System.Guid selectedResultsItemGuid = NotSelectedResultsItemGuid;

        public void OnSelectedResultsItemGuid(System.Guid itemGuid)
        {
            selectedResultsItemGuid = itemGuid;
        }
    }
}
