/*
 * Acts as the Revit external application that wires the Lightbox add-in into the host: OnStartup
 * registers commands, external event handlers, ribbon panels, dockable panes, updaters and host
 * event subscriptions, and OnShutdown detaches them again. Host events are routed to the
 * DockablePaneHelper singleton and, when the cloud feature is enabled, to the changes review and
 * details controllers, which stay null otherwise. The Idling handler batches work: it commits
 * pending external data changes, refreshes the palette and processes external changes outside
 * journal playback. The static ZoomInCMOutline relies on the static application reference stored
 * at startup, so it only reaches a UI document after OnStartup has run.
 */
using Autodesk.CoordinationModelDB;
using Autodesk.LightboxDB;
using Autodesk.LightboxUI.ChangesDetails;
using Autodesk.LightboxUI.ChangesReview;
using Autodesk.LightboxUI.Framework.LifeCycle.ExternalModelContext;
using Autodesk.LightboxUI.Properties;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.SSONET;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using Transform = Autodesk.Revit.DB.Transform;
using UserInterfaceUtility.Framework.APIHandlers;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Implements the Revit add-in interface IExternalApplication
    /// </summary>
    public class LightboxUIApplication : IExternalApplication, IUIProxyAssociations, IUIProxy
    {
        /// <summary>
        /// List of commands registered by Add-In.
        /// </summary>
        private IList<LBCmdBinding> _commands;

        /// <summary>
        /// Created only when the cloud feature is enabled at startup; otherwise they stay null for
        /// the whole session.
        /// </summary>
        private Autodesk.LightboxUI.ChangesReview.ChangesReviewPanePage _changesReviewView;
        private Autodesk.LightboxUI.ChangesDetails.ChangesDetailsPanePage _changesDetailsView;

        /// <summary>
        /// Null whenever _disableCloudInDoDEnv is true, which is why every host event handler calls
        /// it through a null check or the ?. operator.
        /// </summary>
        private ChangesReviewController _changesReviewController;
        private ChangesDetailsController _changesDetailsController;
        /// <summary>
        /// Created only if an AdWebServicesBase instance exists at startup, and kept so OnShutdown
        /// can remove it from that instance by its id.
        /// </summary>
        private AdWebServicesObserver _adWSObserver;
        /// <summary>
        /// True when the "CloudCoordinationModel" feature is not enabled in DarkSiteSettings; it is
        /// set once in OnStartup and decides whether the changes panes and controllers exist.
        /// </summary>
        private bool _disableCloudInDoDEnv;

        /// <summary>
        /// Filled through a ref argument by
        /// AssistedAssociationUpdater.InitializeAssistedAssociation during startup; OnShutdown
        /// unregisters each id it holds.
        /// </summary>
        private List<UpdaterId> _assistedAssociationUpdaterIds = new List<UpdaterId>();

        /// <summary>
        /// Implements the OnShutdown event handler
        /// </summary>
        /// <param name="application">A reference to the Revit UI application</param>
        /// <returns>indicates if the external application completes its work successfully.</returns>
        public Autodesk.Revit.UI.Result OnShutdown(UIControlledApplication application)
        {
            // Uses the same guard as OnStartup, so only the handlers that were attached are
            // detached.
            if (application.ControlledApplication != null)
            {
                application.ControlledApplication.DocumentCreated -= ControlledApplication_DocumentCreated;
                application.ControlledApplication.DocumentOpened -= ControlledApplication_DocumentOpened;
                application.ControlledApplication.DocumentChanged -= ControlledApplication_DocumentChanged;
                application.ControlledApplication.DocumentClosing -= ControlledApplication_DocumentClosing;
                application.ControlledApplication.DocumentSaving -= ControlledApplication_DocumentSaving;
            }

            // Detaching a delegate that is not attached leaves a .NET event unchanged, so these
            // lines are harmless even if startup stopped partway.
            application.DockableFrameVisibilityChanged -= AppDockableFrameVisibilityChanged;
            application.ViewActivated -= Application_ViewActivated;
            application.Idling -= LightboxIdling;
            application.ThemeChanged -= ThemeChanged;

            UnRegisterAdWebServiceObserver();

            application.SelectionChanged -= Application_SelectionChanged;

            // Unregisters every updater id collected at startup; an empty list does nothing.
            foreach (UpdaterId id in _assistedAssociationUpdaterIds)
            {
                UpdaterRegistry.UnregisterUpdater(id);
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Static so the static ZoomInCMOutline can reach the active UI document without an
        /// instance; it stays null until OnStartup runs.
        /// </summary>
        private static UIControlledApplication _application;

        /// <summary>
        /// Implements the OnStartup event handler
        /// </summary>
        /// <param name="application">A reference to the Revit UI application</param>
        /// <returns>indicates if the external application completes its work successfully.</returns>
        public Autodesk.Revit.UI.Result OnStartup(UIControlledApplication application)
        {
            _application = application;
            // Computed first because both the ChangesReviewCmd constructor and the creation of the
            // changes panes below depend on it.
            _disableCloudInDoDEnv = !DarkSiteSettings.GetInstance().IsFeatureEnabled("CloudCoordinationModel");

            application.SelectionChanged += Application_SelectionChanged;

            // These three commands are always registered; the debug modes and the cloud flag below
            // add more to the same list.
            _commands = new List<LBCmdBinding>();
            _commands.Add(new AddAnalytical2PhysicalRelationCmd(application));
            _commands.Add(new RemoveAssociationCmd(application));
            _commands.Add(new HighlightRelationCounterpartsCmd(application));

            ExternalEventsManager.Instance.RegisterHandlers();

            application.Idling += LightboxIdling;

            application.ViewActivated += Application_ViewActivated;
            application.DockableFrameVisibilityChanged += AppDockableFrameVisibilityChanged;
            if (application.ControlledApplication != null)
            {
                application.ControlledApplication.DocumentCreated += ControlledApplication_DocumentCreated;
                application.ControlledApplication.DocumentOpened += ControlledApplication_DocumentOpened;
                application.ControlledApplication.DocumentChanged += ControlledApplication_DocumentChanged;
                application.ControlledApplication.DocumentClosing += ControlledApplication_DocumentClosing;
                application.ControlledApplication.DocumentSaving += ControlledApplication_DocumentSaving;
            }

            // The "Lightbox_Changes" debug mode gates the extra commands, the association proxy,
            // the Lightbox dockable pane registration and the proxy given to the BIM360 external
            // data type server.
            if (Application.IsDebugModeSet("Lightbox_Changes"))
            {
                _commands.Add(new AddAssociationCmd(application));
                _commands.Add(new ApplicableRulesCmd(application));
                _commands.Add(new CheckChangesCmd(application));

                // Nested inside "Lightbox_Changes", so the internal utilities menu appears only
                // when both debug modes are set, while the DB configuration step at the end of
                // OnStartup needs only "Lightbox_InternalUtilities".
                if (Application.IsDebugModeSet("Lightbox_InternalUtilities"))
                {
                    AddMenu(application);
                }

                Autodesk.LightboxDB.LightboxClientManager.GetInstance().UIProxyAssocs = this;

                DockablePaneHelper.GetInstance().RegisterLBDockablePanel(application);

                BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().LightboxProxy = LightboxProxyImpl.Instance;
            }

            // Always added, and it receives the cloud flag, so it is registered whether or not the
            // panes below exist.
            _commands.Add(new ChangesReviewCmd(application, _disableCloudInDoDEnv));

            // The details controller takes the review controller, so the review pane and
            // controller must be created and registered before the details pair.
            if (!_disableCloudInDoDEnv)
            {
                _changesReviewView = new ChangesReviewPanePage(application.ControlledApplication.Language);
                _changesReviewController = new ChangesReviewController(_changesReviewView);

                ChangesDockablePanesHelper.GetInstance().RegisterChangesReviewDockablePane(application, _changesReviewController, _changesReviewView);

                _changesDetailsView = new ChangesDetailsPanePage(application.ControlledApplication.Language);
                _changesDetailsController = new ChangesDetailsController(_changesDetailsView, _changesReviewController);

                ChangesDockablePanesHelper.GetInstance().RegisterChangesDetailsDockablePane(application, _changesDetailsController, _changesDetailsView);
            }

            // Set unconditionally, unlike UIProxyAssocs, which is assigned only under the
            // "Lightbox_Changes" debug mode.
            Autodesk.LightboxDB.LightboxClientManager.GetInstance().UIProxy = this;

            // Adds a button to the "Lightbox" panel; GetOrCreatePanel reuses that panel if AddMenu
            // already created it.
            if (Application.IsDebugModeSet("Lightbox_ShowCMSubelements"))
            {
                AddZoomIn(application);
            }

            application.ThemeChanged += ThemeChanged;

            RegisterAdWebServiceObserver();

            // Passed by ref so the initializer can fill or replace the list that OnShutdown later
            // walks.
            AssistedAssociationUpdater.InitializeAssistedAssociation(application, ref _assistedAssociationUpdaterIds);

            if (Application.IsDebugModeSet("Lightbox_InternalUtilities"))
            {
                DBConfigurationHelper.Instance.Initialize();
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Clears highlights when neither the associations pane nor the changes review pane is
        /// shown. When only the associations pane is shown, it clears them if no modified or
        /// deleted elements are recorded, or if changes exist but the selection in the active view
        /// is empty. While the changes review pane is shown, this handler leaves highlights
        /// untouched.
        /// </summary>
        private void Application_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is UIApplication app && app.ActiveUIDocument != null && e != null)
            {
                // consider only selection events that have something selected in the current active view
                Document document = e.GetDocument();
                IList<Reference> activeViewReferences = e.GetReferences();
                if (document != null && activeViewReferences != null)
                {
                    // if neither the associations nor the changes review pane is open
                    // there is no point in doing highlights
                    if (!DockablePaneHelper.GetInstance().IsShown() && !ChangesDockablePanesHelper.GetInstance().ChangesReviewPaneIsShown())
                    {
                        HighlightHelper.ResetAllHighlightForElementsInDocument(document);
                        return;
                    }

                    if (!ChangesDockablePanesHelper.GetInstance().ChangesReviewPaneIsShown())
                    {
                        var modelChangesData = DockablePaneHelper.GetInstance().GetModelChangesData();
                        if (modelChangesData != null &&
                            (modelChangesData.ModifiedElementsNo > 0 ||
                            modelChangesData.DeletedElementsNo > 0))
                        {
                            if (!activeViewReferences.Any())
                            {
                                HighlightHelper.ResetAllHighlightForElementsInDocument(document);
                            }
                        }
                        else
                        {
                            HighlightHelper.ResetAllHighlightForElementsInDocument(document);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when AdWebServicesBase has no instance, which leaves _adWSObserver null;
        /// the unregister step checks for that case.
        /// </summary>
        private void RegisterAdWebServiceObserver()
        {
            AdWebServicesBase instance = AdWebServicesBase.GetInstance();
            if (instance != null)
            {
                _adWSObserver = new AdWebServicesObserver(EventDispatcher.Instance);
                instance.AddObserver(_adWSObserver);
            }
        }

        /// <summary>
        /// Removes the observer by its id; if no observer was created at startup, nothing happens.
        /// </summary>
        private void UnRegisterAdWebServiceObserver()
        {
            AdWebServicesBase instance = AdWebServicesBase.GetInstance();
            if (instance != null && _adWSObserver != null)
            {
                instance.RemoveObserver(_adWSObserver.GetId());
            }
        }

        /// <summary>
        /// Forwards the current theme to EventDispatcher under the name "ThemeChanged". A Revit
        /// ApplicationException raised while reading the theme is written to the journal instead of
        /// escaping the handler; other exception types are not caught.
        /// </summary>
        private void ThemeChanged(object sender, ThemeChangedEventArgs args)
        {
            try
            {
                UITheme uiTheme = UIThemeManager.CurrentTheme;
                EventDispatcher.Instance?.DispatchEvent("ThemeChanged", uiTheme);
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException e)
            {
                UIFrameworkServices.JournalService.outputComment("Failed to get CurrentTheme in ThemeChanged: " + e.Message);
            }
        }

        /// <summary>
        /// Notifies both the associations pane helper and, when present, the changes review
        /// controller, in that order.
        /// </summary>
        private void ControlledApplication_DocumentSaving(object sender, DocumentSavingEventArgs e)
        {
            if (e != null)
            {
                DockablePaneHelper.GetInstance().OnDocumentSaving(e.Document);
                _changesReviewController?.OnDocumentSaving(e.Document);
            }
        }

        /// <summary>
        /// New documents go through the same OnDocumentOpened path as opened ones, so both are
        /// initialized alike.
        /// </summary>
        private void ControlledApplication_DocumentCreated(object sender, DocumentCreatedEventArgs e)
        {
            if (e != null)
            {
                DockablePaneHelper.GetInstance().OnDocumentOpened(e.Document);
                _changesReviewController?.OnDocumentOpened(e.Document);
            }
        }

        private void ControlledApplication_DocumentOpened(object sender, DocumentOpenedEventArgs e)
        {
            // Only successful opens are forwarded; failed or cancelled opens are ignored.
            if (e != null && e.Status == RevitAPIEventStatus.Succeeded)
            {
                DockablePaneHelper.GetInstance().OnDocumentOpened(e.Document);
                _changesReviewController?.OnDocumentOpened(e.Document);
            }
        }

        private void ControlledApplication_DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            if (e != null)
            {
                DockablePaneHelper.GetInstance().OnDocumentClosing(e.Document);
                _changesReviewController?.OnDocumentClosing(e.Document);
            }
        }

        /// <summary>
        /// The associations pane helper sees every change, including undo. The changes review
        /// controller is skipped when the operation is TransactionUndone, and otherwise receives
        /// the added, deleted and modified ids copied into hash sets.
        /// </summary>
        private void ControlledApplication_DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            if (e != null)
            {
                Document doc = e.GetDocument();
                DockablePaneHelper.GetInstance().OnDocumentChanged(doc);
                if (_changesReviewController != null &&
                    e.Operation != UndoOperation.TransactionUndone)
                {
                    HashSet<ElementId> addedElementIds = new HashSet<ElementId>(e.GetAddedElementIds());
                    HashSet<ElementId> deletedElementIds = new HashSet<ElementId>(e.GetDeletedElementIds());
                    HashSet<ElementId> modifiedElementIds = new HashSet<ElementId>(e.GetModifiedElementIds());

                    _changesReviewController.OnDocumentChanged(e.GetDocument(), addedElementIds, deletedElementIds, modifiedElementIds);
                }
            }
        }

        /// <summary>
        /// Both listeners receive the same view; the controller is skipped when the cloud feature
        /// is off.
        /// </summary>
        private void Application_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            if (sender is UIApplication uiApplication && e != null)
            {
                DockablePaneHelper.GetInstance().OnViewActivated(uiApplication, e.Document, e.CurrentActiveView);
                _changesReviewController?.OnViewActivated(uiApplication, e.Document, e.CurrentActiveView);
            }
        }

        /// <summary>
        /// Routes a pane visibility change to the owner of that pane id; a change to any other pane
        /// is ignored.
        /// </summary>
        private void AppDockableFrameVisibilityChanged(object sender, DockableFrameVisibilityChangedEventArgs e)
        {
            if (sender is UIApplication app && e != null)
            {
                // handle addon ui accordingly

                // for addons with changes pane functionality
                if (e.PaneId == ChangesDockablePanesHelper.GetInstance().ChangesReviewDockablePaneId)
                {
                    _changesReviewController?.OnAppDockableFrameVisibilityChanged(app, e.DockableFrameShown);
                }
                else if (e.PaneId == ChangesDockablePanesHelper.GetInstance().ChangesDetailsDockablePaneId)
                {
                    _changesDetailsController?.OnAppDockableFrameVisibilityChanged(app, e.DockableFrameShown);
                }
                else if (e.PaneId == DockablePaneHelper.GetInstance().LBDockablePaneId)
                {
                    DockablePaneHelper.GetInstance().OnAppDockableFrameVisibilityChanged(app, e.DockableFrameShown);
                }
            }
        }

        /// <summary>
        /// Builds two ribbon panels of internal utility buttons. Each button names a command class
        /// in this assembly by its full name, and all of them share one contextual help object. If
        /// a panel cannot be obtained, its buttons are skipped.
        /// </summary>
        private void AddMenu(UIControlledApplication app)
        {
            String assemblyPath = Assembly.GetExecutingAssembly().Location;
            ContextualHelp help = new ContextualHelp(ContextualHelpType.Url,
                "http://help.example/adv-steel-revit-extension-help-2017-enu");

            // Add a new RibbonButton to the RibbonPanel native to Revit
            RibbonPanel panel = GetOrCreatePanel(app, "Lightbox"); 
            if (panel != null)
            {
                PushButtonData pbdHighlight = new PushButtonData("Highlight counterpart", "Highlight counterpart",
                    assemblyPath, "Autodesk.LightboxUI.CmdHighlightCounterpart");
                var pushButton = panel.AddItem(pbdHighlight) as Autodesk.Revit.UI.PushButton;
                pushButton.SetContextualHelp(help);

                PushButtonData pbdExecuteRules = new PushButtonData("Execute rules", "Execute rules",
                    assemblyPath, "Autodesk.LightboxUI.CmdApplyRulesOnChanges");
                var pushButton2 = panel.AddItem(pbdExecuteRules) as Autodesk.Revit.UI.PushButton;
                pushButton2.SetContextualHelp(help);

                PushButtonData pbdAddAssoc = new PushButtonData("Add association", "Add association",
                    assemblyPath, "Autodesk.LightboxUI.AddSourceTargetAssociationCmd");
                var pushButton3 = panel.AddItem(pbdAddAssoc) as Autodesk.Revit.UI.PushButton;
                pushButton3.SetContextualHelp(help);

                PushButtonData pbdAcknowledgeChg = new PushButtonData("Acknowledge change", "Acknowledge change",
                    assemblyPath, "Autodesk.LightboxUI.AcknowledgeChangeCmd");

                var pushButton4 = panel.AddItem(pbdAcknowledgeChg) as Autodesk.Revit.UI.PushButton;
                pushButton4.SetContextualHelp(help);

                PushButtonData pbdDumpCoord = new PushButtonData("Dump coordination state", "Dump coordination state",
                    assemblyPath, "Autodesk.LightboxUI.DumpCoordinationStateCmd");

                var pushButton5 = panel.AddItem(pbdDumpCoord) as Autodesk.Revit.UI.PushButton;
                pushButton5.SetContextualHelp(help);
            }

            // create separate panel for MM associations
            RibbonPanel panelMM = GetOrCreatePanel(app, "LightboxManyToMany");
            if (panelMM != null)
            {
                PushButtonData pbdAddMMAssoc = new PushButtonData("Add association", "Add association ",
                    assemblyPath, "Autodesk.LightboxUI.AddMMAssociationCmd");
                var pushButton6 = panelMM.AddItem(pbdAddMMAssoc) as Autodesk.Revit.UI.PushButton;
                pushButton6.SetContextualHelp(help);

                PushButtonData pbdRemoveElMMAssoc = new PushButtonData("Remove all associations for element", "Remove all associations for element ",
                    assemblyPath, "Autodesk.LightboxUI.RemoveMMAssociationCmd");
                var pushButton7 = panelMM.AddItem(pbdRemoveElMMAssoc) as Autodesk.Revit.UI.PushButton;
                pushButton7.SetContextualHelp(help);

                // The "\n" in the caption splits the button text over two lines.
                PushButtonData pbdAddElsMMAssoc = new PushButtonData("Edit Association - Add elements", "Edit Association \n Add elements ",
                    assemblyPath, "Autodesk.LightboxUI.AddElementsToMMAssocCmd");
                var pushButton8 = panelMM.AddItem(pbdAddElsMMAssoc) as Autodesk.Revit.UI.PushButton;
                pushButton8.SetContextualHelp(help);

                PushButtonData pbdRemoveElsMMAssoc = new PushButtonData("Edit Association - Remove elements", "Edit Association \n Remove elements ",
                    assemblyPath, "Autodesk.LightboxUI.RemoveElementsFromMMAssocCmd");
                var pushButton9 = panelMM.AddItem(pbdRemoveElsMMAssoc) as Autodesk.Revit.UI.PushButton;
                pushButton9.SetContextualHelp(help);

                PushButtonData pbdHighlightElsNeighbors = new PushButtonData("Highlight Neighbors", "Highlight Neighbors ",
                    assemblyPath, "Autodesk.LightboxUI.CmdHighlightElementNeighbors");
                var pushButton10 = panelMM.AddItem(pbdHighlightElsNeighbors) as Autodesk.Revit.UI.PushButton;
                pushButton10.SetContextualHelp(help);

                PushButtonData pbdHighlightElsCounterparts = new PushButtonData("Highlight counterparts", "Highlight counterparts ",
                    assemblyPath, "Autodesk.LightboxUI.CmdHighlightElementCounterparts");
                var pushButton11 = panelMM.AddItem(pbdHighlightElsCounterparts) as Autodesk.Revit.UI.PushButton;
                pushButton11.SetContextualHelp(help);
            }
        }

        /// <summary>
        /// Adds a single "Show sub-elements" button to the shared "Lightbox" panel, skipping it if
        /// the panel could not be obtained.
        /// </summary>
        private void AddZoomIn(UIControlledApplication app)
        {
            RibbonPanel panel = GetOrCreatePanel(app, "Lightbox");
            if (panel != null)
            { 
                String assemblyPath = Assembly.GetExecutingAssembly().Location;
                ContextualHelp help = new ContextualHelp(ContextualHelpType.Url, "http://help.example/adv-steel-revit-extension-help-2017-enu");

                PushButtonData pbdZoomIn = new PushButtonData("ShowSubElements", "Show sub-elements",
                    assemblyPath, "Autodesk.LightboxUI.ShowSubelementsCmd");
                var pushButton = panel.AddItem(pbdZoomIn) as Autodesk.Revit.UI.PushButton;
                pushButton.SetContextualHelp(help);
            }
        }

        /// <summary>
        /// Looks up an existing panel by exact name and creates one only if none matches. For
        /// example, when AddMenu and AddZoomIn both ask for "Lightbox", the second call finds the
        /// first call's panel and its button is added there. Any exception is written to the
        /// journal and null is returned, which callers treat as "add no buttons".
        /// </summary>
        private static RibbonPanel GetOrCreatePanel(UIControlledApplication app, string panelName)
        {
            RibbonPanel panel = null;
            try
            {
                // Add a new RibbonPanel to the current RibbonTab
                List<RibbonPanel> panels = app.GetRibbonPanels();
                if (panels != null && panels.Count > 0)
                {
                    // check if panel already existing
                    panel = panels.Where(p => p.Name == panelName).FirstOrDefault();
                }
                if (panel == null)
                {
                    panel = app.CreateRibbonPanel(panelName);
                }
            }
            catch (Exception ex)
            {
                UIFrameworkServices.JournalService.outputComment("Failed to create RibbonPanel " + panelName + ": " + ex.Message);
            }
            return panel;
        }

        /// <summary>
        /// Runs on every idle cycle, so changes collected since the last idle are handled once here
        /// rather than on each change or selection event. With no active document, nothing is done.
        /// </summary>
        private void LightboxIdling(object sender, IdlingEventArgs e)
        {
            // Handle model and selection changes since last Idle event.
            // This prevents handling excessive changed or selection events.
            UIApplication uiApp = sender as UIApplication;
            UIDocument activeUIDocument = uiApp.ActiveUIDocument;
            
            Document document = activeUIDocument?.Document;
            if (document != null)
            {
                if (DockablePaneHelper.GetInstance().IsShown())
                {
                    // Called on every idle cycle while the pane is shown, not only when it first
                    // opens.
                    DockablePaneHelper.GetInstance().RegisterModelessUI(uiApp);
                }

                // A non-null result means pending external data was committed, so the palette is
                // refreshed for the same document.
                LightboxProxyImpl.ExternalTypeUpdateData updateData = LightboxProxyImpl.Instance.CommitPendingChangedData(document);
                if (updateData != null)
                {
                    DockablePaneHelper.GetInstance().UpdatePalette(document);
                }

                // call lightbox upon external data changes only when not in play journal mode
                // (journal play is basically simulated user interaction with APIs)
                // this skips complicated scenarios with callbacks for external data changesets 
                // and relation selectors async calls as they don't strictly need to happen instantly
                if (!uiApp.Application.IsJournalPlaying())
                {
                    ProcessExternalChanges(document);
                }
            }
        }

        /// <summary>
        /// Maps a Lightbox project id back to its Revit document; if no document matches, no
        /// palette update happens.
        /// </summary>
        public void LighboxReposUpdated(string lbProjectId)
        {
            Document doc = RevitRepoStorageHelper.GetRevitDocument(lbProjectId);
            if (doc != null)
            {
                DockablePaneHelper.GetInstance().UpdatePalette(doc);
            }
        }

        /// <summary>
        /// These public entry points only forward to the DockablePaneHelper singleton with the same
        /// arguments.
        /// </summary>
        public void ChangesCalculationFinished(Document doc)
        {
            DockablePaneHelper.GetInstance().ChangesCalculationFinished(doc);
        }

        public void ExecuteDynamoScripts(Document doc, ElementId localElemId)
        {
            DockablePaneHelper.GetInstance().ExecuteDynamoScripts(doc, localElemId);
        }

        public void ExecuteAllChangesRequests(Document doc)
        {
            DockablePaneHelper.GetInstance().ExecuteAllChangesRequests(doc);
        }

        /// <summary>
        /// Does nothing when the changes review controller is absent, that is, when the cloud
        /// feature is off. The three steps are combined with |=, which does not short-circuit, so
        /// each step runs even after an earlier one reported a new highlight. If any of them
        /// returns true, the client manager in the Revit.DB namespace is notified once with
        /// InvalidElementId and "ProcessChanges".
        /// </summary>
        public void ProcessExternalChanges(Document doc)
        {
            if (doc != null && _changesReviewController != null)
            {
                bool newHighlight = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().CreateOrUpdateDrawingsForLocalSvfFiles();
                newHighlight |= BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().ProcessCollectedChangedObjectsIdsMapping();
                newHighlight |= _changesReviewController.UpdateHighlight(doc);

                if (newHighlight)
                {
                    Autodesk.Revit.DB.LightboxClientManager.GetInstance().ChangesRequestForElementExecuted(doc, ElementId.InvalidElementId, "ProcessChanges");
                }
            }
        }

        /// <summary>
        /// Zooms to the union of the given outline placed by each DirectShape instance's transform.
        /// For example, a unit box at the origin used by instances translated by (10,0,0) and
        /// (20,0,0) gives a zoom box from (10,0,0) to (21,1,1). If no instance gives a usable box,
        /// an error dialog is shown. If any instance is hidden by handle overrides, the user must
        /// confirm before the zoom.
        /// </summary>
        public static void ZoomInCMOutline(Document doc, ExternalDataType edt, Outline outline, bool elementsNotVisible = false)
        {
            if (outline != null && !outline.IsEmpty)
            {
                ISet<ElementId> elementsToZoomIn = ExternalDataTypeManager.GetInstancesOfExternalDataType(doc, edt);
                if (elementsToZoomIn != null)
                {
                    // The outline starts with its minimum above its maximum, so it stays empty
                    // until the first AddPoint, which then makes that point both its minimum and
                    // its maximum.
                    XYZ v = new XYZ(1e20, 1e20, 1e20);
                    Outline zoomOutline = new Outline(v, -v);

                    // When the caller already passes elementsNotVisible as true, no overrides are
                    // fetched and the per-element visibility check is skipped.
                    Autodesk.Revit.DB.DirectContext3D.DirectContext3DHandleOverrides handleOverrides = !elementsNotVisible ? doc?.ActiveView?.GetDirectContext3DHandleOverrides() : null;
                    foreach (var elemId in elementsToZoomIn)
                    {
                        if (elemId != null && elemId != ElementId.InvalidElementId)
                        {
                            // Instances that are not DirectShape elements add nothing to the zoom
                            // box and are not checked for visibility.
                            var element = doc.GetElement(elemId);
                            // zoom only when the new element is a DirectShape
                            if (element is DirectShape ds)
                            {
                                // check if the element is visible or not and stop checking after the first non visible element has been found
                                if (!elementsNotVisible && handleOverrides != null)
                                {
                                    var handleSettings = handleOverrides.GetDirectContext3DHandleSettings(doc, elemId);
                                    if (handleSettings != null && !handleSettings.Visibility)
                                    {
                                        elementsNotVisible = true;
                                    }
                                }

                                Transform trf = ds.GetDirectContextTransform();
                                Outline transformedOutline = GetTransformedOutline(outline, trf);
                                if (transformedOutline != null && !transformedOutline.IsEmpty)
                                {
                                    zoomOutline.AddPoint(transformedOutline.MinimumPoint);
                                    zoomOutline.AddPoint(transformedOutline.MaximumPoint);
                                }
                            }
                        }
                    }

                    // Empty here means no DirectShape instance gave a non-empty transformed
                    // outline.
                    if (zoomOutline.IsEmpty)
                    {
                        TaskDialog errMsg = new TaskDialog(Resources.String_ShowCMElement)
                        {
                            MainInstruction = Resources.String_InvalidCMElementOutline,
                            AllowCancellation = true,
                            CommonButtons = TaskDialogCommonButtons.Close,
                            DefaultButton = TaskDialogResult.Close
                        };

                        errMsg.Show();
                    }
                    else
                    {
                        // Visible instances zoom directly; if any is hidden, the zoom waits for
                        // the user's answer.
                        bool doZoom = !elementsNotVisible;

                        // warn the user before trying to show anything if the provided elements are found to not be visible
                        if (elementsNotVisible)
                        {
                            TaskDialog visibilityMsg = new TaskDialog(Resources.String_ShowCMElement)
                            {
                                MainInstruction = Resources.String_CMElementVisibilityOverridden,
                                AllowCancellation = true,
                                CommonButtons = TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel,
                                DefaultButton = TaskDialogResult.Ok,
                                TitleAutoPrefix = false
                            };

                            // On OK the zoom runs with null instead of the instance set; on Cancel
                            // no zoom happens.
                            if (visibilityMsg.Show() == TaskDialogResult.Ok)
                            {
                                elementsToZoomIn = null;
                                doZoom = true;
                            }
                        }

                        // The ?. chain makes this a silent no-op when startup has not run or no UI
                        // document is active.
                        if (doZoom) {
                            // zoom to the new element
                            _application?.m_uiapplication?.ActiveUIDocument?.ShowElementsWithOutline(elementsToZoomIn, zoomOutline);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the axis-aligned box around the transformed box, and returns the input unchanged
        /// when either argument is null.
        /// </summary>
        private static Outline GetTransformedOutline(Outline outline, Transform trf)
        {
            if (outline == null || trf == null)
            {
                return outline;
            }

            // Determine the outline corners (8 points in 3D)
            XYZ minPoint = outline.MinimumPoint;
            XYZ maxPoint = outline.MaximumPoint;
            XYZ[] corners = new XYZ[8]
            {
                new XYZ(minPoint.X, minPoint.Y, minPoint.Z),
                new XYZ(minPoint.X, minPoint.Y, maxPoint.Z),
                new XYZ(minPoint.X, maxPoint.Y, minPoint.Z),
                new XYZ(minPoint.X, maxPoint.Y, maxPoint.Z),
                new XYZ(maxPoint.X, minPoint.Y, minPoint.Z),
                new XYZ(maxPoint.X, minPoint.Y, maxPoint.Z),
                new XYZ(maxPoint.X, maxPoint.Y, minPoint.Z),
                new XYZ(maxPoint.X, maxPoint.Y, maxPoint.Z)
            };

            for (int i = 0; i < 8; i++)
            {
                corners[i] = trf.OfPoint(corners[i]);
            }

            // Seeded with the first two transformed corners and then grown point by point by the
            // other six.
            Outline transformedOutline = new Outline(corners[0], corners[1]);
            for (int i = 2; i < 8; i++)
            {
                transformedOutline.AddPoint(corners[i]);
            }

            return transformedOutline;
        }
    }
}
