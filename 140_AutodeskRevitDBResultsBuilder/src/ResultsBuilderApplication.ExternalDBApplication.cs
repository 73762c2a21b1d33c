using System;
using System.Collections.Generic;




using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;

using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;


namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for Results Builder revit Application
    /// </summary>
    class ResultsBuilderApplication : IExternalDBApplication
    {
        // Instance of the ResultsBuilderApplication
        internal static ResultsBuilderApplication theResultsBuilderApplication = null;
        // A dictionary of element will skip the resultsbuilder dynamic update process when user cancelled the slope transform operation
        internal static Dictionary<ElementId, bool> skipModificationOfStatus = new Dictionary<ElementId, bool>();
        //the dynamic updater instance
        internal static ResultsBuilderDynamicUpdater updater = null;
        // The ID of the revit addin
        internal static AddInId myAddinId = null;

        /// <summary>
        /// The operations would be performed when the ResultsBuilder revit Application is on startup
        /// </summary>
        /// <param name="application">Revit application</param>
        /// <returns>External application result</returns>
        public ExternalDBApplicationResult OnStartup(Autodesk.Revit.ApplicationServices.ControlledApplication application)
        {
            // Save the revit application into global class
            ResultsBuilderDocumentHelper.app = application;
            // Constructor of ProviderDispatcher
            ProviderDispatcher pdi = new ProviderDispatcher();

            // Regesiter service for ResultsBuilder's application
            ResultsProviderService.RegisterService();
            // Register events for the ResultsProvidersManager
            ResultsProvidersManager.ProviderRegistered += new ProviderRegistered(ResultsProvidersManager_ProviderRegistered);
            // Handlers are attached per provider as providers register, and detached again on
            // unregister, so each live provider reports package changes exactly once.
            ResultsProvidersManager.ProviderUnRegistered += new ProviderUnRegistered(ResultsProvidersManager_ProviderUnRegistered);

            // Register event for revit document saving as
            RevitDocumentsManager.DocumentSavingAs += new EventHandler<RevitDocumentsManagerSaveAsArgs>(RevitDocumentsManager_DocumentSavingAs);
            // Register event that document has been created
            application.DocumentCreated += new EventHandler<DocumentCreatedEventArgs>(application_DocumentCreated);
            // Register event that document has been opened
            application.DocumentOpened += new EventHandler<DocumentOpenedEventArgs>(application_DocumentOpened);
            // Register event that document has been closed
            application.DocumentClosed += new EventHandler<DocumentClosedEventArgs>(application_DocumentClosed);
            // Register event that document is closing
            application.DocumentClosing += new EventHandler<DocumentClosingEventArgs>(application_DocumentClosing);
            // Save the instance of ResultsBuilder application
            theResultsBuilderApplication = this;
            // Save the addin Id from revit control application
            myAddinId = application.ActiveAddInId;

            // Regesiter events of results access's package status changed
            ResultsAccess.PackagesStatusChanged += new EventHandler<PackagesStatusChangedEventArgs>(ResultsAccess_PackagesStatusChanged);
            // Regesiter events of results access's packages added
            ResultsAccess.PackagesAdded += new EventHandler<PackagesAddedEventArgs>(ResultsAccess_PackagesAdded);
            // Regesiter events of results access's packages deleted
            ResultsAccess.PackagesDeleted += new EventHandler<PackagesDeletedEventArgs>(ResultsAccess_PackagesDeleted);
            // Regesiter events of results access's packages modified
            ResultsAccess.PackagesModified += new EventHandler<PackagesModifiedEventArgs>(ResultsAccess_PackedModified);


            // Event handlers are attached before Succeeded is returned, so no document opened
            // after startup is missed.
            return ExternalDBApplicationResult.Succeeded;
        }
        /// <summary>
        /// The event of provider unregistered. This event will fire if a provide is unregistered.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments for the event</param>
        private void ResultsProvidersManager_ProviderUnRegistered(object sender, ProvidersManagerEventArgs e)
        {
            // Remove the event of provider results package changed
            e.Provider.ResultsPackageChanged -= Provider_ResultsPackageChanged;
        }
        /// <summary>
        /// The event of provider registered. This event will fire if a provider is registered.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments for the event</param>
        private void ResultsProvidersManager_ProviderRegistered(object sender, ProvidersManagerEventArgs e)
        {
            // Register the event of provider results package changed
            e.Provider.ResultsPackageChanged += new ResultsChanged(Provider_ResultsPackageChanged);
        }
        /// <summary>
        /// The event of provider results package changed. This event will fire if any provider's results packege changed.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments for the event</param>
        private void Provider_ResultsPackageChanged(object sender, ResultsChangedEventArgs e)
        {
            // A change without a document cannot be routed to any document's results, so it is
            // rejected rather than passed on.
            if (e.Document == null)
                throw new ArgumentException("ResultsChangedEventArgs.Document can't be null.");
            // Execute the results changed
            ResultsProviderService.ExecuteResultsChanged(e);
        }

        /// <summary>
        /// The event of results access's package status changed. This event will fire if package status changed.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments for the event</param>
        public void ResultsAccess_PackagesStatusChanged(object sender, PackagesStatusChangedEventArgs e)
        {
            //no need to listen on this event
        }
        /// <summary>
        /// The event of results access's packages added. This event will fire if a package is added.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments for the event</param>
        public void ResultsAccess_PackagesAdded(object sender, PackagesAddedEventArgs e)
        {
            // A notification without a document has no results to count, so the enabled-document
            // set is left untouched.
            if (e.Document == null)
                return;
            // Update the resultsbuilder enabled flag
            ResultsAccess RA = ResultsAccess.CreateResultsAccess(e.Document);
            // A document counts as results-enabled when it holds at least one package or
            // descriptor.
            if (RA.ResultsPackages.Count > 0 || RA.ResultsDescriptors.Count > 0)
            {
                // DocumentChanged is subscribed only when the set goes from empty to non-empty, so
                // the handler is attached once however many documents hold results.
                if (ResultsBuilderDocumentHelper.resultsEnableDocs.Count == 0)
                {
                    ResultsBuilderDocumentHelper.app.DocumentChanged += new EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs>(ResultsBuilderDocumentHelper.application_DocumentChanged);
                }
                // The set is keyed by CreationGUID; the check keeps a document from being listed
                // twice when packages are added repeatedly.
                if (!ResultsBuilderDocumentHelper.resultsEnableDocs.Contains(e.Document.CreationGUID))
                {
                    ResultsBuilderDocumentHelper.resultsEnableDocs.Add(e.Document.CreationGUID);
                }
            }
        }
        /// <summary>
        /// The event of results access's packages deleted. This event will fire if a package is deleted.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments for the event</param>
        public void ResultsAccess_PackagesDeleted(object sender, PackagesDeletedEventArgs e)
        {
            if (e.Document == null)
                return;
            // Update the resultsbuilder enabled flag
            ResultsAccess RA = ResultsAccess.CreateResultsAccess(e.Document);
            // The document stays enabled while any package or descriptor remains; only when both
            // counts reach zero is it dropped.
            if (RA.ResultsPackages.Count == 0 && RA.ResultsDescriptors.Count == 0)
            {
                if (ResultsBuilderDocumentHelper.resultsEnableDocs.Contains(e.Document.CreationGUID))
                {
                    ResultsBuilderDocumentHelper.resultsEnableDocs.Remove(e.Document.CreationGUID);
                }
                // The shared DocumentChanged handler is detached only after the last enabled
                // document is gone, mirroring the subscription in PackagesAdded.
                if (ResultsBuilderDocumentHelper.resultsEnableDocs.Count == 0)
                {
                    // Removing a newly built delegate works because delegate equality compares
                    // target and method, not the instance.
                    ResultsBuilderDocumentHelper.app.DocumentChanged -= new EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs>(ResultsBuilderDocumentHelper.application_DocumentChanged);
                }
            }
        }
        /// <summary>
        /// The event of results access's packages modified. This event will fire if a package is modified.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments for the event</param>
        public void ResultsAccess_PackedModified(object sender, PackagesModifiedEventArgs e)
        {
            //no need to listen on this event
        }
        /// <summary>
        /// The operations would be performed when the ResultsBuilder revit Application is shutdown
        /// </summary>
        /// <param name="application">Revit application</param>
        /// <returns>External application result</returns>
        public ExternalDBApplicationResult OnShutdown(Autodesk.Revit.ApplicationServices.ControlledApplication application)
        {
            // Clear the instance of ResultsBuilder application
            theResultsBuilderApplication = null;
            // Unregister the update for ResultsBuilder when use closed revit addin
            if (updater != null && UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
            // Remove events
            application.DocumentChanged -= ResultsBuilderDocumentHelper.application_DocumentChanged;
            // Startup handlers are detached here. The provider and ResultsAccess subscriptions
            // made in OnStartup are not removed in this method.
            application.DocumentClosed -= new EventHandler<DocumentClosedEventArgs>(application_DocumentClosed);
            application.DocumentClosing -= new EventHandler<DocumentClosingEventArgs>(application_DocumentClosing);
            application.DocumentOpened -= new EventHandler<DocumentOpenedEventArgs>(application_DocumentOpened);
            application.DocumentCreated -= new EventHandler<DocumentCreatedEventArgs>(application_DocumentCreated);

            // Shutdown reports success whether or not an updater had been registered.
            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// This event does nothing when the document has been created
        /// </summary>
        /// <param name="sender">The sender of application</param>
        /// <param name="e">Arguments for the event</param>
        void application_DocumentCreated(object sender, DocumentCreatedEventArgs e)
        {

        }

        /// <summary>
        /// This event will register current document when the document is opened
        /// </summary>
        /// <param name="sender">The sender of application</param>
        /// <param name="e">Arguments for the event</param>
        void application_DocumentOpened(object sender, DocumentOpenedEventArgs e)
        {
            // Family documents are never registered, so only project documents are tracked by
            // RevitDocumentsManager.
            if (e.Document == null || e.Document.IsFamilyDocument)
                return;

            // Register the document using RevitDocumentsManager.
            RevitDocumentsManager.RegisterDocument(e.Document, true);
        }
        /// <summary>
        /// This event will unregister current document when the document is closing
        /// </summary>
        /// <param name="sender">The sender of application</param>
        /// <param name="e">Arguments for the event</param>
        void application_DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            // Closing only updates the enabled set. Results and registration are released later in
            // DocumentClosed, which has only a document id.
            if (e.Document != null && ResultsBuilderDocumentHelper.resultsEnableDocs.Contains(e.Document.CreationGUID))
            {
                //unregister this document
                ResultsBuilderDocumentHelper.resultsEnableDocs.Remove(e.Document.CreationGUID);
                // As with package deletion, the DocumentChanged handler is detached once no
                // enabled document remains.
                if (ResultsBuilderDocumentHelper.resultsEnableDocs.Count == 0)
                {
                    ResultsBuilderDocumentHelper.app.DocumentChanged -= new EventHandler<DocumentChangedEventArgs>(ResultsBuilderDocumentHelper.application_DocumentChanged);
                }
            }
        }

        /// <summary>
        /// This event will unregister current document when the document is closed
        /// </summary>
        /// <param name="sender">The sender of application</param>
        /// <param name="e">Arguments for the event</param>
        void application_DocumentClosed(object sender, DocumentClosedEventArgs e)
        {
            // By DocumentClosed the Document object is gone, so the unique id is looked up from
            // the DocumentId. A null id means the document is unknown to ResultsAccess and nothing
            // is released.
            string uniqueId = ResultsAccess.GetDocumentUniqueId(e.DocumentId);
            if (uniqueId != null)
            {
                OnCloseDocument(uniqueId);
            }
        }
        /// <summary>
        /// This event will close current document when the document is saving as
        /// </summary>
        /// <param name="sender">The sender of RevitDocumentsManager</param>
        /// <param name="e">Arguments for the event</param>
        void RevitDocumentsManager_DocumentSavingAs(object sender, RevitDocumentsManagerSaveAsArgs e)
        {
            // Save-as releases results under the document's Guid string, the same path that
            // DocumentClosed uses.
            OnCloseDocument(e.Guid.ToString());
        }


        /// <summary>
        /// A single static lock serialises every close, so ResultsAccess and RevitDocumentsManager
        /// are updated as a pair for one document at a time.
        /// </summary>
        static object lockerCloseDocument = new object();

        /// <summary>
        /// Close the document in the results access and unregister it in RevitDocumentsManager. 
        /// </summary>
        /// <param name="documentId">The unique id of the document</param>
        void OnCloseDocument(string documentId)
        {
            // Lock current context.
            lock (lockerCloseDocument)
            {
                // Results are released before the document is unregistered, so the manager entry
                // still exists while ResultsAccess closes it.
                ResultsAccess.OnCloseDocument(documentId);
                //Unregister this document in RevitDocumentsManager. 
                RevitDocumentsManager.UnRegisterDocument(documentId);
            }
        }
        /// <summary>
        /// get updater external event
        /// </summary>
        internal static ExternalEvent UpdaterExternalEvent
        {
            // Null until InitializeUpdaterExternalEvent has run.
            get { return externalEvent; }
        }
        static UpdaterExternalEventHandler externalEventHandler;
        static ExternalEvent externalEvent;
        /// <summary>
        /// ExternalEvent.Create must run in a valid Revit API context. Each call replaces both the
        /// handler and the event.
        /// </summary>
        /// <summary>
        /// Registers the results updater (once), triggered by additions, changes and deletions of the model's elements.
        /// </summary>
        internal static void RegisterResultsBuilderUpdater()
        {
            if (updater == null)
                updater = new ResultsBuilderDynamicUpdater(myAddinId);
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                return;
            UpdaterRegistry.RegisterUpdater(updater, true);
            ElementFilter filter = new ElementIsElementTypeFilter(true);
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeAny(), ChangeType.ConcatenateChangeTypes(Element.GetChangeTypeElementAddition(), Element.GetChangeTypeElementDeletion())));
        }

        internal static void InitializeUpdaterExternalEvent()
        {
            externalEventHandler = new UpdaterExternalEventHandler();
            externalEvent = ExternalEvent.Create(externalEventHandler);
        }
    }
}
