using System;
using System.Linq;
using System.Windows;
using System.Reflection;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using System.IO;
using Autodesk.Revit.UI.StructuralRibbon;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Structure;
using ResultsExplorer.Wpf;
using System.Collections.Generic;
using ResultsExplorer.Resources;
using Autodesk.Revit.DB.Analysis;

using ResultsExplorer.Explorer;
using RA = Autodesk.Revit.DB.ResultsBuilder.ResultsAccess;
using RRA = Autodesk.Revit.DB.ResultsBuilder.RemoteResults.RemoteResultsAccess;
using RRC = Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

using ResultsManager;
using Application = Autodesk.Revit.ApplicationServices.Application;
using ResultsExplorer.Updaters;

using System.Globalization;
using System.Diagnostics;
using System.Threading;
using Document = Autodesk.Revit.DB.Document;
using ResultsExplorer.Addin;

namespace ResultsExplorer.Addin
{
    using Resources = ResultsExplorer.Resources.Resources;

    /// <summary>
    /// Transactions are started by the add-in itself, as done in the idling handler.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class StartUpApp : IExternalApplication
    {
        private const string COMMAND_ANALYSIS_IN_CLOUD = "Autodesk.Stratus.Client.Revit.Addin.AnalysisCmd";

        private Document activeDoc;

        public const string COMMAND_RESULTS_MANAGER = "ResultsExplorer.Addin.ResultsManagerCmd";
        public const string COMMAND_RESULTS_EXPLORER = "ResultsExplorer.Addin.ResultsCmd";

        internal static LoadsUpdater loadsUpdater;

        internal static AnalysisDisplayStyleUpdater analysisDisplayStyleUpdater;
        
        //This will store current reference of "this" UIApplication
        private static UIControlledApplication _app;
        private static bool _appSet;

        private ExplorationPanel _explorerPanel;

        public static CultureInfo ForcedCulture = null; // null means: current thread culture

        /// <summary>
        /// Starts false, which means the pane is treated as hidden until the first idle tick reads
        /// it.
        /// </summary>
        private static bool paneWasShown;

        #region Methods acessible accross the Add-In

        //This method returns UIApplication object stored in addIn class
        public static UIControlledApplication GetUIControlledApplication()
        {
            // Returns null until startup has stored the application.
            if (_appSet)
                return _app;
            else
                return null;
        }

        public static void ForceCultureInfo()
        {
            // With no forced culture set, the thread keeps its current culture.
            if (ForcedCulture != null)
            {
                Thread.CurrentThread.CurrentCulture = ForcedCulture;
                Thread.CurrentThread.CurrentUICulture = ForcedCulture;
            }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Holds the CreationGUID of each document known to hold results. It is kept free of
        /// duplicates by the Contains checks before each Add.
        /// </summary>
        List<Guid> resultsEnableDocs = new List<Guid>();

        #endregion
        #region Constructors

        public StartUpApp()
        {
        }
        #endregion

        #region IExternalApplication Members

        /// <summary>
        /// Execute on Revit close
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            // This mirrors the product check at startup. On other products nothing was registered,
            // so there is nothing to release.
            if (application.ControlledApplication.Product != ProductType.Revit && application.ControlledApplication.Product != ProductType.Docs)
                return Result.Succeeded;
            // Each updater is unregistered only if it was created and is still registered.
            if (loadsUpdater != null && UpdaterRegistry.IsUpdaterRegistered(loadsUpdater.GetUpdaterId()))
                UpdaterRegistry.UnregisterUpdater(loadsUpdater.GetUpdaterId());
            if (analysisDisplayStyleUpdater != null && UpdaterRegistry.IsUpdaterRegistered(analysisDisplayStyleUpdater.GetUpdaterId()))
                UpdaterRegistry.UnregisterUpdater(analysisDisplayStyleUpdater.GetUpdaterId());
            if (ResultsExplorerClass.Instance != null)
                ResultsExplorerClass.Instance.Dispose();
            return Result.Succeeded;
        }

        /// <summary>
        /// Execute on Revit Start
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            // The pane is registered during startup, before the ribbon and the events are set up.
            if (DebugModeHelper.IsNewResultsExplorer())
            {
                RegisterDockablePane(application);
            }
            return OnStartupInternal(application);
        }

        private void ResultsExplorer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The panel is initialised lazily, on the first visibility change after its host is
            // unset.
            if (_explorerPanel.HostApp == null)
            {
                _explorerPanel.InitExplorationPanel();
            }
        }

        public Result RegisterDockablePane(UIControlledApplication application)
        {
            _explorerPanel = new ExplorationPanel();
            _explorerPanel.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ResultsExplorer_IsVisibleChanged);
            // The same panel ID is used by every lookup of this pane in this class.
            DockablePaneId dpid = new DockablePaneId(ExplorationPanelData.myPanelID);
            try
            {
                application.RegisterDockablePane(dpid, Resources.String_PanelTitle, _explorerPanel as IDockablePaneProvider);
                HostInterop.setDockablePaneId(dpid);
            }
            catch (Exception e)
            {
                TaskDialog.Show("Error Message", e.Message);
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        private void onViewActivated(object sender, ViewActivatedEventArgs args )
        {
            if (args == null)
                return;

            try
            {
                var doc = args.Document;
            }
            catch (Exception ex) //error log
            {
                ResultsCmdInterface.LogException(functionId: "onViewActivated", exception: ex, doc: args?.Document);
            }
        }

        public bool IsUr1()
        {
            // ProductPrivatePart of ssonet.dll beside the host executable decides the supported update release
            string SSONetLibrary = Path.Combine(Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName), "ssonet.dll");
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(SSONetLibrary);
            // Releases whose library private part is below 322 report false.
            if (myFileVersionInfo.ProductPrivatePart < 322)
                return false;
            return true;
        }

        public Result OnStartupInternal(UIControlledApplication application)
        {
            // don't run on other products
            if (application.ControlledApplication.Product != ProductType.Revit && application.ControlledApplication.Product != ProductType.Docs)
                return Result.Cancelled;

            // _app must be set before GetLocale, which reads the application language.
            _app = application;
            _appSet = true;
            // Creating this culture does not apply it. ForceCultureInfo applies it to the calling
            // thread.
            ForcedCulture = new CultureInfo(GetLocale()); //used for translations

            StructuralRibbonPanel ribbonPanel = StructuralRibbonIntegrator.AnalyzePanel(panelName: "Structural Analysis", panelTitle: Resources.SA_panelName, panelOrder: 100);
            var ReferencingAssembly = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!DebugModeHelper.IsNewResultsExplorer())
            {
                StructuralRibbonIntegrator.PushButton(
                    tabName: Tab.Analyze.ToString(),
                    panelName: ribbonPanel.Name,
                    name: "ResultsManager",
                    text: LineBreakOnFirstSpace(Resources.String_ResultsManager),
                    order: 400,
                    assemblyPath: Assembly.GetExecutingAssembly().Location,
                    commandId: COMMAND_RESULTS_MANAGER,
                    image: new BitmapImage(new Uri(Path.Combine(ReferencingAssembly, "Icons\\Results_16.png"))),
                    largeImage: new BitmapImage(new Uri(Path.Combine(ReferencingAssembly, "Icons\\ResultsManager_32.png"))),
                    toolTip: Resources.String_ResultsManager_Tittle,
                    longDescription: Resources.String_ResultsManager_LongDescription,
                    contextualHelpId: "CONC_RESULTS_MANAGER_DIALOG",
                    contextualHelpType: ContextualHelpType.ChmFile,
                    uiAutomationID: "AM");
                // The manager button starts disabled.
                StructuralRibbonIntegrator.EnableItem(internalName: "ResultsManager", suppress: true); // disabled by default, we will enable it only on exploration result apperance
            }

            StructuralRibbonIntegrator.PushButton(
                tabName: Tab.Analyze.ToString(),
                panelName: ribbonPanel.Name,
                name: "ResultsExplorer",
                text: LineBreakOnFirstSpace(Resources.String_ResultsExplorer),
                order: 500,
                assemblyPath: Assembly.GetExecutingAssembly().Location,
                commandId: COMMAND_RESULTS_EXPLORER,
                image: new BitmapImage(new Uri(Path.Combine(ReferencingAssembly, "Icons\\Results_16.png"))),
                largeImage: new BitmapImage(new Uri(Path.Combine(ReferencingAssembly, "Icons\\Results_32.png"))),
                toolTip: Resources.String_ResultsExplorer_Tittle,
                longDescription: Resources.String_ResultsExplorer_LongDescription,
                contextualHelpId: "CONC_RESULTS_EXPLORER_DIALOG",
                contextualHelpType: ContextualHelpType.ChmFile,
                uiAutomationID: "AE");

            if (application != null)
            {
                //handle new opened model documents, to start or not the result connection
                application.ControlledApplication.DocumentCreated += new EventHandler<DocumentCreatedEventArgs>(ControlledApplication_DocumentCreated);
                application.ControlledApplication.DocumentOpened += new EventHandler<DocumentOpenedEventArgs>(ControlledApplication_DocumentOpened);

                application.ControlledApplication.DocumentClosing += new EventHandler<DocumentClosingEventArgs>(ControlledApplication_DocumentClosing);
                application.ControlledApplication.DocumentClosed += new EventHandler<DocumentClosedEventArgs>(ControlledApplication_DocumentClosed);

                application.ControlledApplication.DocumentSavedAs += new EventHandler<DocumentSavedAsEventArgs>(ControlledApplication_DocumentSavedAs);
                application.ThemeChanged += new EventHandler<ThemeChangedEventArgs>(ControlledApplication_ThemeChanged);
            }

            // Trigger basedon model changes, to handle Results Exploration ribbon enabling or disabling based on settings loaded and applied by user.
            loadsUpdater = new LoadsUpdater();
            UpdaterRegistry.RegisterUpdater(loadsUpdater);
            ElementClassFilter loadFilter = new ElementClassFilter(typeof(LoadCase));
            ElementClassFilter loadCombinationFilter = new ElementClassFilter(typeof(LoadCombination));
            // Combinations trigger on addition and deletion. Load cases trigger on deletion only.
            UpdaterRegistry.AddTrigger(loadsUpdater.GetUpdaterId(), loadCombinationFilter, Element.GetChangeTypeElementAddition());
            UpdaterRegistry.AddTrigger(loadsUpdater.GetUpdaterId(), loadFilter, Element.GetChangeTypeElementDeletion());
            UpdaterRegistry.AddTrigger(loadsUpdater.GetUpdaterId(), loadCombinationFilter, Element.GetChangeTypeElementDeletion());

            // Trigger based on Displaystyle Changes, to handle the overridden style removal of Distance and Diagram Results
            AddInId id = application.ActiveAddInId;

            // The singleton may not be up yet, so it is fetched lazily when needed
            analysisDisplayStyleUpdater = new AnalysisDisplayStyleUpdater(
                id,
                explorerGetter: () => ResultsExplorerClass.Instance
            );

            ElementClassFilter analysisDisplayStyleFilter = new ElementClassFilter(typeof(AnalysisDisplayStyle));
            
            UpdaterRegistry.RegisterUpdater(analysisDisplayStyleUpdater);
            // Display styles trigger on both addition and deletion.
            UpdaterRegistry.AddTrigger(analysisDisplayStyleUpdater.GetUpdaterId(), analysisDisplayStyleFilter, Element.GetChangeTypeElementDeletion());
            UpdaterRegistry.AddTrigger(analysisDisplayStyleUpdater.GetUpdaterId(), analysisDisplayStyleFilter, Element.GetChangeTypeElementAddition());

            return Result.Succeeded;
        }

        private void ControlledApplication_DocumentClosed(object sender, DocumentClosedEventArgs args)
        {
            if (args == null)
                return;

            try
            {
                ResultsExplorerClass.OnEvent_Revit_DocumentClosed(sender, args);
            }
            catch (Exception ex) //log errors
            {
                ResultsCmdInterface.LogException(functionId: "ControlledApplication_DocumentClosed", exception: ex, doc: null);
            }
        }

        private void ControlledApplication_ThemeChanged(object sender, ThemeChangedEventArgs args)
        {
            if (args == null)
                return;
            _explorerPanel?.HostApp?.UpdateTheme(UIThemeManager.CurrentTheme);
        }

        private void ControlledApplication_DocumentSavedAs(object sender, DocumentSavedAsEventArgs args)
        {
            if (args == null)
                return;
            // Only successful saves are forwarded. Failed or cancelled saves change nothing.
            if (args.Status == RevitAPIEventStatus.Succeeded)
            {
                try
                {
                    ResultsExplorerClass.OnEvent_Revit_DocumentSavedAs(sender, args);
                }
                catch (Exception ex) //log errors
                {
                    ResultsCmdInterface.LogException(functionId: "ControlledApplication_DocumentCreated", exception: ex, doc: args?.Document);
                }
            }
        }


        /// <summary>
        /// Every Document created (not open) test for existing Results
        /// </summary>
        private void ControlledApplication_DocumentCreated(object sender, DocumentCreatedEventArgs args)
        {
            // Failed or cancelled document creation is ignored.
            if ( (args == null) || (args.Status != RevitAPIEventStatus.Succeeded) )
                return;

            try
            {
                // Removing before adding keeps exactly one subscription, however many documents
                // are created in the session.
                ResultsAccess.PackagesAdded -= ResultsAccess_PackagesAdded;
                ResultsAccess.PackagesAdded += ResultsAccess_PackagesAdded;
                ResultsAccess.PackagesDeleted -= ResultsAccess_PackagesDeleted;
                ResultsAccess.PackagesDeleted += ResultsAccess_PackagesDeleted;

                EnableResultsExploration(args.Document);
                Executor.Update(args.Document);
            }
            catch (Exception ex) //log errors
            {
                ResultsCmdInterface.LogException(functionId: "ControlledApplication_DocumentCreated", exception: ex, doc: args?.Document);
            }
        }

        /// <summary>
        /// Every Document opened test for existing Results
        /// </summary>
        private void ControlledApplication_DocumentOpened(object sender, DocumentOpenedEventArgs args)
        {
            if ( (args == null) || (args.Status != RevitAPIEventStatus.Succeeded) )
                return;

            try
            {
                // The handlers are removed and then added again because these events are static
                // and this runs on every opened document. Without the removal, each open would add
                // one more handler and fire it one extra time.
                ResultsAccess.PackagesAdded -= ResultsAccess_PackagesAdded;
                ResultsAccess.PackagesDeleted -= ResultsAccess_PackagesDeleted;
                ResultsAccess.PackagesAdded += ResultsAccess_PackagesAdded;
                ResultsAccess.PackagesDeleted += ResultsAccess_PackagesDeleted;
                    
                bool noResultsDocsBefore = resultsEnableDocs.Count == 0;
                EnableResultsExploration(args.Document);
                ResultsExplorerClass.OnEvent_Revit_DocumentOpened(sender, args);
                Executor.Update(args.Document);

                ResultsAccess ra = ResultsAccess.CreateResultsAccess(args.Document);
                // Either local packages or remote descriptors are enough to treat the document as
                // holding results.
                if (ra.ResultsPackages.Count > 0 || ra.ResultsDescriptors.Count > 0)
                {
                    // Handlers are attached only while the list of result documents is empty.
                    // Later documents with results reuse the same subscriptions, and the list
                    // keeps them alive until its last entry is removed at closing.
                    if (noResultsDocsBefore && _appSet)
                    {
                        _app.ViewActivated += application_ViewActivated; // needs when the view of the document change we need to recolorize and reenable the results in viewport
                        // DocumentChanged is removed and added here, but it is not removed at
                        // closing. Removing first keeps a single handler even after several rounds
                        // of results appearing and disappearing.
                        _app.ControlledApplication.DocumentChanged -= ControlledApplication_DocumentChanged; // we might have leaked multi events, safeguard
                        _app.ControlledApplication.DocumentChanged += ControlledApplication_DocumentChanged; // needs when the element changes we need to keep the dialog synced and reset formerly or newly created results
                        _app.Idling += application_Idling; // needed to know when the docking pane hides to react on that (clean overriden stlyes/colors and internal caches for regeneration when showing again)
                    }

                    // The GUID is added only after the check above, so the handlers are attached
                    // once, on the change from no result documents to the first one. Swapping
                    // these two steps would leave the handlers unattached.
                    if (!resultsEnableDocs.Contains(args.Document.CreationGUID))
                        resultsEnableDocs.Add(args.Document.CreationGUID); // we keep the list updated so as to know the update must be applied with this list, there are events where we do not get a parameter to know in advance this
                    if (DebugModeHelper.IsNewResultsExplorer())
                    {
                        // The sender may be a UI application or a plain application. In the second
                        // case, a UI application is built from it to reach the active document.
                        UIDocument uidoc = (sender as UIApplication)?.ActiveUIDocument;
                        if (uidoc == null)
                        {
                            Autodesk.Revit.ApplicationServices.Application appRevit = sender as Autodesk.Revit.ApplicationServices.Application;
                            if (appRevit != null)
                                uidoc = new UIApplication(appRevit).ActiveUIDocument;
                        }
                        ResultsCmdInterface.UpdateResultExplorer(args.Document, uidoc, args.Document.ActiveView);
                    }
                    ResultsBuilderDocumentHelper.OnOpenedFinalize(args);
                }
            }
            catch (Exception ex) //log errors
            {
                ResultsCmdInterface.LogException(functionId: "ControlledApplication_DocumentOpened", exception: ex, doc: args?.Document);
            }
        }

        private void ControlledApplication_DocumentChanged(object sender, DocumentChangedEventArgs args)
        {
            if (args == null)
                return;
            var modelDocument = args.GetDocument();
            try
            {
                if (modelDocument == null)
                    return;
                if (!resultsEnableDocs.Contains(modelDocument.CreationGUID))
                {
                    // A document not in the list goes on only in the new explorer mode and only
                    // for a committed or redone transaction. Everything else returns here.
                    if (!DebugModeHelper.IsNewResultsExplorer() || (args.Operation != UndoOperation.TransactionCommitted && args.Operation != UndoOperation.TransactionRedone))
                    {
                        return; // test document is managed
                    }
                }
                // if Undo or Redo we need to update all post data() to reproduce the visual result context
                if (args.Operation == UndoOperation.TransactionCommitted || args.Operation == UndoOperation.TransactionRedone)
                { // don't udate results if the view elements instructions triggered this doc update
                    // Changes caused by the view-elements action do not refresh results.
                    // Refreshing there would start another update from inside that action.
                    if (modelDocument != null && Executor.ActiveActionKey != "OnViewElements")
                    {
                        ResultsExplorerClass.OnEvent_Revit_ModelChanged(modelDocument); //we need the latest active document results descriptor instances to apply mapping from Revit Model to Result load ids or similar
                        Executor.Update(modelDocument);
                    }
                }
                //we handle overriden style cleanning for docked tab customer styles
                if (args != null)
                {
                    Document doc = args.GetDocument();
                    if (_explorerPanel?.HostApp != null)
                    {
                        // A rolled-back transaction changed no elements, so the UI is updated with
                        // empty lists.
                        if (args.Operation != UndoOperation.TransactionFailedAndRolledBack)
                        {
                            // UNDO but not cancelled the afected elements, remember that undoing a ReRun for example involve the compliant Loads/combinations ids!
                            List<ElementId> addedElementIds = args.GetAddedElementIds().ToList();
                            List<ElementId> deletedElementIds = args.GetDeletedElementIds().ToList();
                            List<ElementId> modifiedElementIds = args.GetModifiedElementIds().ToList();
                            _explorerPanel.HostApp.UpdateUiOnDocumentChange(addedElementIds, deletedElementIds, modifiedElementIds);
                        }
                        else
                        {
                            _explorerPanel.HostApp.UpdateUiOnDocumentChange(new List<ElementId>(), new List<ElementId>(), new List<ElementId>());
                        }
                    }
                    DockablePaneId dpid = new DockablePaneId(ExplorationPanelData.myPanelID);
                    DockablePane myPane = _app.GetDockablePane(dpid);
                    if (myPane != null)
                    {
                        // Overrides are cleared for deleted elements only while the pane is shown.
                        if (myPane.IsShown())
                        {
                            ICollection<ElementId> delElementIds = args.GetDeletedElementIds();
                            if (delElementIds.Count() > 0)
                            {
                                HostInteropStyleOverrideHelper.ClearOverrides(doc, delElementIds.ToList());//on_delete signals overriden colored element seen and selection empty for UI
                            }
                        }
                        // Redone is treated like committed, because redo restores element state
                        // that the results view depends on.
                        if (args.Operation == UndoOperation.TransactionCommitted || args.Operation == UndoOperation.TransactionRedone) //transaction redone is applied on undo direct feedback, so we need to keep also with that operation
                        {
                            if (DebugModeHelper.IsNewResultsExplorer())
                            {
                                EnableResultsExploration(modelDocument);
                                HostInteropData._RefreshResults(modelDocument);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) //log errors
            {
                ResultsCmdInterface.LogException(functionId: "ControlledApplication_DocumentChanged", exception: ex, doc : modelDocument);
            }
        }

        private void application_ViewActivated(object sender, ViewActivatedEventArgs args)
        {
            if (args == null)
                return;

            Document doc = args.Document;
            try
            {
                bool isNewResultsExplorer = DebugModeHelper.IsNewResultsExplorer();
                bool resultsExplorationToDok = EnableResultsExploration(doc);
                activeDoc = doc;
                if (isNewResultsExplorer && !resultsExplorationToDok)
                {
                    DockablePaneId dpid = new DockablePaneId(ExplorationPanelData.myPanelID);
                    DockablePane myPane = _app.GetDockablePane(dpid);
                    HostInterop.setDockablePaneId(dpid);
                    // When the activated document has no results, the new explorer pane is hidden.
                    if (myPane.IsShown())
                        myPane.Hide();
                }

                // update post results and load lists but not when doing element views which might be automatic
                if (Executor.ActiveActionKey != "OnViewElements")
                {
                    ResultsExplorerClass.OnEvent_Revit_ViewActivated(sender, args);
                    Executor.Update(args.Document);
                }
                if (resultsExplorationToDok && isNewResultsExplorer)
                {
                    UIDocument uidoc = null;
                    UIApplication application = sender as UIApplication;
                    if (application != null)
                    {
                        uidoc = application.ActiveUIDocument;
                    }
                    ResultsCmdInterface.UpdateResultExplorer(activeDoc, uidoc, args.CurrentActiveView);
                }
            }
            catch (Exception ex) //log errors
            {
                ResultsCmdInterface.LogException(functionId: "application_ViewActivated", exception: ex, doc: doc);
            }
        }

        /// <summary>
        /// Keeps the host UI document up to date and cleans overriden styles and analysis
        /// display data when the docking pane is shown or hidden.
        /// </summary>
        private static void application_Idling(object sender, IdlingEventArgs args)
        {
            if (DebugModeHelper.IsNewResultsExplorer())
            { 
                // handle initialy the UIDocument, when opening a document
                HostInterop hostInterop = HostInteropData.GetHostInterop();
                if (hostInterop != null && hostInterop.GetUIDocument() == null)
                {
                    UIApplication UIApp = sender as UIApplication;
                    UIDocument uiDoc = UIApp?.ActiveUIDocument;
                    if (uiDoc != null)
                    {
                        hostInterop.SetUIDocument(uiDoc);
                    }
                }
            }

            // we need to clean overriden styles or generate them when the docking pane shows and hides
            DockablePaneId dpid = new DockablePaneId(ExplorationPanelData.myPanelID);
            DockablePane myPane = _app.GetDockablePane(dpid);
            if (myPane != null)
            {
                bool isShow = myPane.IsShown();

                // if the overriden temporary styles are giving problems we need to clean them (customer styles on element for distance / Diagram)
                if (myPane.IsShown() && HostInteropStyleOverrideHelper.AreNoLongerNeededStylesToRemove())
                {
                    if (HostInteropStyleOverrideHelper.RemoveOldOverridenDisplayStyleAfterVisualizerRun || !ResultsCmdInterface.GetDataView().IsAnyResultChecked())
                    {
                        UIApplication UIApp = sender as UIApplication;
                        if (UIApp != null)
                        {
                            UIDocument currUIDoc = UIApp.ActiveUIDocument;
                            // Returning here leaves the whole idling handler, so the show/hide
                            // comparison waits for the next tick.
                            if (currUIDoc == null)
                                return;
                            using (Transaction transRemoveOldOverridenDisplayStyle = new Transaction(currUIDoc.Document, "Clear customer styles"))
                            {
                                transRemoveOldOverridenDisplayStyle.Start();
                                // The flag is raised for the duration of this transaction so that
                                // document-change handling can skip the style removal it triggers.
                                // It is reset on both the commit and the rollback path.
                                HostInterop.doNotUpdateWhenDocumentChange = true;
                                try
                                {
                                    // allowed here because this function is called within the application idling context
                                    HostInteropStyleOverrideHelper.RemoveNoLongerNeededCustomerStyles(currUIDoc.Document, null);
                                    transRemoveOldOverridenDisplayStyle.Commit();
                                }
                                catch (Exception ex)
                                {
                                    transRemoveOldOverridenDisplayStyle.RollBack();
                                    HostInterop.doNotUpdateWhenDocumentChange = false;
                                }
                                HostInterop.doNotUpdateWhenDocumentChange = false;
                            }
                        }
                    }
                }

                // A show or hide is detected by comparing against the static state from the
                // previous idle tick. The first tick with the pane shown only records that state;
                // cleanup runs only on the change from shown to hidden.
                if (isShow != paneWasShown)
                { // we've toggled again to hidden or shown
                    if (paneWasShown) // docked window toggle from visible to hidden
                    {
                        UIApplication UIApp = sender as UIApplication;
                        if (UIApp != null)
                        {
                            if (HostInteropResultSelectionHelper.SelectedResults != null)
                            {
                                HostInteropResultSelectionHelper.SelectedResults.Clear();
                            }
                            UIDocument uiDoc = UIApp.ActiveUIDocument;
                            Application app = UIApp.Application;
                            // Remove styles in all documents, do find IDs, delete AVF
                            List<Document> docs = UIApp.Application.Documents.Cast<Document>().ToList(); //required to remove collection changed exceptions delayed
                            foreach (Document doc in docs)
                            {
                                try
                                {
                                    // Family, read-only and already invalid documents are skipped,
                                    // since a transaction is started on each remaining document.
                                    if (doc == null || !doc.IsValidObject || doc.IsFamilyDocument || doc.IsReadOnly)
                                        continue;
                                    List<View3D> views = new FilteredElementCollector(doc)
                                        .OfClass(typeof(View3D))
                                        .Cast<View3D>()
                                        .Where(v => !v.IsTemplate)
                                        .ToList();

                                    // A document without non-template 3D views needs no
                                    // transaction.
                                    if (views.Count == 0)
                                        continue;

                                    using (Transaction t = new Transaction(doc, "Clear AVF"))
                                    {
                                        TransactionStatus ts = t.Start();
                                        // When the transaction cannot start, the document is
                                        // skipped. The using block still disposes the transaction.
                                        if (ts != TransactionStatus.Started)
                                            continue;
                                        foreach (View3D v in views)
                                        {
                                            SpatialFieldManager sfm = SpatialFieldManager.GetSpatialFieldManager(v);
                                            if (sfm != null)
                                            {
                                                sfm.Clear();
                                                // The manager is cleared and deleted, and the view's
                                                // display style is reset, so the view shows no
                                                // analysis results after the pane hides.
                                                doc.Delete(sfm.Id); //we erased all spatial field manager
                                                v.AnalysisDisplayStyleId = ElementId.InvalidElementId;
                                            }
                                            if (uiDoc != null && uiDoc.ActiveView.Id == v.Id)
                                            {
                                                HostInteropStyleOverrideHelper.ClearActiveViewOverridesData(doc);
                                                // backup, the overrides are cleared in memory just above BUT NOT REPAINTED THE MODEL
                                                doc.Regenerate();
                                                uiDoc.RefreshActiveView();
                                            }
                                        }
                                        // forget internally processed data for the document
                                        ResultsExplorerClass.DataCache_RemoveVerification(doc.PathName);
                                        ResultsExplorerClass.DataCache_RemoveProject(doc.PathName);
                                        ResultsExplorerClass.DataCache_RemoveAnalysisByViewInProject(doc.PathName);
                                        ResultsExplorerClass.DataCache_RemoveView(doc.PathName);
                                        ResultsCmdInterface.ResultsExplorerCurrInstance.RemoveRemainingOverridenStyles(doc);
                                        t.Commit();
                                    }
                                }
                                catch(Exception ex)
                                {
                                    string strError = ex.Message;
                                    strError += " - the document may have been closed in progress";
                                    strError += " or worksharing may have changed status";
                                    strError += " , we ignore it and move on";
                                    ResultsCmdInterface.LogException(strError, ex, doc);
                                }
                            }
                        }
                        // Overrides data is cleared after every document has been processed, so it
                        // can be built again when the pane is shown.
                        HostInteropStyleOverrideHelper.ClearOverridesData(); //we are preparing the overrides to be restored in the second bool test case
                    }
                    // The pane is read again instead of using isShow, so the stored state matches
                    // the pane at the end of this tick.
                    paneWasShown = myPane.IsShown();
                }
            }
        }

        private void ControlledApplication_DocumentClosing(object sender, DocumentClosingEventArgs args)
        {
            if (args == null)
                return;

            try
            {
                if (ResultsExplorerClass.Instance != null)
                {
                    ResultsAccess.PackagesStatusChanged -= ResultsExplorerClass.Instance.ResultsAccess_PackagesStatusChanged;
                    ResultsAccess.PackagesAdded -= ResultsExplorerClass.Instance.ResultsAccess_PackagesAdded;
                    ResultsAccess.PackagesDeleted -= ResultsExplorerClass.Instance.ResultsAccess_PackagesDeleted;
                    ResultsAccess.PackagesModified -= ResultsExplorerClass.Instance.ResultsAccess_PackedModified;
                    RRC.ResultsProvidersEventsManager.ProviderEvent -= ResultsExplorerClass.Instance.ResultsProvidersEventsManager_ProviderEvent;
                    RRA.ResultsDescriptorsChanged -= ResultsExplorerClass.Instance.RemoteResultsAccess_ResultsDescriptorsChanged;
                }

                // The instance's results handlers are detached above, before this closing
                // notification, so no package events reach it while it resets.
                ResultsExplorerClass.OnEvent_Revit_DocumentClosing(sender, args); // here the resukts explorer should close down state of connections and go back to initial state and maybe it should even be destroyed!
                EnableResultsExploration(args.Document);
                // Null is passed because the closing document may no longer provide
                // results-related actions.
                Executor.Update(null); // document to null, we might have not anymore results associated actions, after the current one

                if (args.Document != null) // the document is being closed
                {
                    // Only documents recorded with results count toward the subscriptions. When
                    // the last one closes, ViewActivated and Idling are detached, while
                    // DocumentChanged stays attached.
                    if (resultsEnableDocs.Contains(args.Document.CreationGUID))
                    { //the document contained results before closing, so we keep this list updated, there are events where we do not get a parameter to know in advance this
                        resultsEnableDocs.Remove(args.Document.CreationGUID);
                        if (resultsEnableDocs.Count == 0 && _appSet)
                        {
                            _app.ViewActivated -= application_ViewActivated;
                            _app.Idling -= application_Idling;
                            StructuralRibbonIntegrator.EnableItem(internalName: "ResultsExplorer", suppress: false);
                        }
                    }
                }
            }
            catch (Exception ex) //log errors
            {
                ResultsCmdInterface.LogException(functionId: "ControlledApplication_DocumentClosing", exception: ex, doc : args?.Document);
            }
        }

        /// <summary>
        /// Returns true when the document holds local packages or remote descriptors. Callers use
        /// the result to decide whether the pane may stay shown.
        /// </summary>
        private bool EnableResultsExploration(Document doc)
        {
            bool atLeast1 = false;
            if (doc != null)
            {
                // The handler is always removed first. It is added back only when the document has
                // no local packages, so it stays subscribed once while remote descriptors are
                // being watched.
                RRA.ResultsDescriptorsChanged -= ResultsAccess_ResultsDescriptorsChanged;
                RRA ra = RRA.CreateRemoteResultsAccess(doc);
                // Local packages are enough to report results, and then descriptors are not
                // inspected. Only the remote branch records the document GUID in this method.
                if (ra.ResultsPackages.Count > 0) //local results
                    atLeast1 = true;
                if (!atLeast1) // no solutions packages
                {
                    RRA.ResultsDescriptorsChanged += ResultsAccess_ResultsDescriptorsChanged;
                    if (ra.ResultsDescriptors.Count > 0) //remote results
                    {
                        atLeast1 = true;
                        if (!resultsEnableDocs.Contains(doc.CreationGUID))
                        { // we keep the list updated so as to know the update must be applied with this list, there are events where we do not get a parameter to know in advance this
                            resultsEnableDocs.Add(doc.CreationGUID);
                        }
                    }
                }
            }
            // The ribbon item state follows whether any local or remote results were found. With a
            // null document, nothing is found and false is passed.
            StructuralRibbonIntegrator.EnableItem(internalName: "ResultsExplorer", suppress: atLeast1);
            if (DebugModeHelper.IsWebUIResultsExplorerTest())
            {
                waitAndJournalAsync();
            }
            return atLeast1;
        }

        private async void waitAndJournalAsync()
        {
            // Waits four seconds before writing the journal entry. The caller does not wait for
            // it.
            await System.Threading.Tasks.Task.Delay(millisecondsDelay: 4000); // wait a few seconds before simulate
            JournalHelper.JournalAsyncEvent("Buttons are enabled", null);
        }

        public static string LineBreakOnFirstSpace(string text)
        {
            // For example, "Results Explorer" becomes "Results\nExplorer". A space at index 0 or
            // no space at all leaves the text unchanged.
            int spaceIndex = text.IndexOf(" ");
            if (spaceIndex > 0)
                return text.Remove(spaceIndex, 1).Insert(spaceIndex, "\n");
            return text;
        }

        /// <summary>
        /// Re-Check and re-apply Ribbon functionality, for UI results viewers.
        /// </summary>
        private void ResultsAccess_PackagesDeleted(object sender, Autodesk.Revit.DB.ResultsBuilder.PackagesDeletedEventArgs args)
        {
            // Events without a document carry no context to check, so they are ignored.
            if (args?.Document == null) //nothing to do, the deleted package was not from any Results Access context
                return;

            try
            {
                ResultsAccess ra = ResultsAccess.CreateResultsAccess(args.Document);
                // The document is forgotten only when it has neither local packages nor remote
                // descriptors left.
                if (ra.ResultsPackages.Count == 0 && ra.ResultsDescriptors.Count == 0) // no packages, no descriptors(remote), we don't need events and remove it from list of activated results docs
                {
                    if (resultsEnableDocs.Contains(args.Document.CreationGUID))
                    {
                        resultsEnableDocs.Remove(args.Document.CreationGUID);
                    }
                    // This path detaches only ViewActivated. Idling and DocumentChanged stay
                    // attached when the last package disappears.
                    if (resultsEnableDocs.Count == 0 && _appSet) // we remove the event handler as we have no more results processing on any document around
                    {
                        _app.ViewActivated -= application_ViewActivated;
                    }
                }
                EnableResultsExploration(args.Document);
            }
            catch (Exception ex) //log errors
            {
                ResultsCmdInterface.LogException(functionId: "ResultsAccess_PackagesDeleted", exception: ex, doc : args?.Document);
            }

            // This runs even when the block above failed and logged the error.
            if (DebugModeHelper.IsNewResultsExplorer())
            {
                HostInteropData._RefreshResults(args.Document);
            }
        }

        /// <summary>
        /// Re-Check and re-apply Ribbon functionality, for UI results viewers
        /// </summary>
        private void ResultsAccess_PackagesAdded(object sender, PackagesAddedEventArgs args)
        {
            if (args?.Document == null) //nothing to do, the added package was not from any Results Access context
                return;
            try
            {
                ResultsAccess ra = ResultsAccess.CreateResultsAccess(args.Document);
                if (ra.ResultsPackages.Count > 0 || ra.ResultsDescriptors.Count > 0) // if packages associated to the model doc, dockpane sensitive to the analysis updates
                {
                    // This path attaches ViewActivated and DocumentChanged but not Idling. Idling
                    // is attached only when a document with results is opened.
                    if (resultsEnableDocs.Count == 0 && _appSet)
                    {
                        _app.ViewActivated += application_ViewActivated; // needs when the view of the document change we need to recolorize and reenable the results in viewport
                        _app.ControlledApplication.DocumentChanged -= ControlledApplication_DocumentChanged; // we might have leaked multi events, safeguard
                        _app.ControlledApplication.DocumentChanged += ControlledApplication_DocumentChanged; // needs when the element changes we need to keep the dialog synced and reset formerly or newly created results
                    }
                    if (!resultsEnableDocs.Contains(args.Document.CreationGUID))
                    { // just added Results package, add to doc list, there are events where we do not get a parameter to know in advance this
                        resultsEnableDocs.Add(args.Document.CreationGUID);
                    }
                }
                EnableResultsExploration(args.Document);
            }
            catch (Exception ex) //log errors
            {
                ResultsCmdInterface.LogException(functionId: "ResultsAccess_PackagesAdded", exception: ex, doc : args?.Document);
            }
        }

        /// <summary>
        /// Re-Check and re-apply Ribbon functionality, for new or existing or removed Remote Exploration
        /// </summary>
        private void ResultsAccess_ResultsDescriptorsChanged(object sender, ResultsDescriptorsChangedEventArgs args)
        {
            if (args == null)
                return;
            EnableResultsExploration(args.Document); // updated descriptors, lets check and react accordingly with right side enabling
        }

        private string GetLocale()
        {
            // Languages not listed below fall back to en-US.
            string strlocale = "en-US";

            switch (_app.ControlledApplication.Language)
            {
                case LanguageType.German:
                    strlocale = "de-DE";
                    break;
                case LanguageType.Spanish:
                    strlocale = "es-ES";
                    break;
                case LanguageType.French:
                    strlocale = "fr-FR";
                    break;
                case LanguageType.Italian:
                    strlocale = "it-IT";
                    break;
                case LanguageType.Dutch:
                    strlocale = "nl-NL";
                    break;
                case LanguageType.Chinese_Simplified:
                    strlocale = "zh-CN";
                    break;
                case LanguageType.Chinese_Traditional:
                    strlocale = "zh-TW";
                    break;
                case LanguageType.Japanese:
                    strlocale = "ja-JP";
                    break;
                case LanguageType.Korean:
                    strlocale = "ko-KR";
                    break;
                case LanguageType.Russian:
                    strlocale = "ru-RU";
                    break;
                case LanguageType.Czech:
                    strlocale = "cs-CZ";
                    break;
                case LanguageType.Polish:
                    strlocale = "pl-PL";
                    break;
                case LanguageType.Hungarian:
                    strlocale = "hu-HU";
                    break;
                case LanguageType.Brazilian_Portuguese:
                    strlocale = "pt-BR";
                    break;
                default:
                    break;
            }

            return strlocale;
        }

        #endregion
    }
}
