/*
 * Keeps a Revit model's Lightbox reference data in step with the external data links that point at
 * other cloud items. Startup subscribes handlers to document lifecycle, worksharing and
 * external-data events, registers a deletion updater and a repository helper, and shutdown
 * unsubscribes them again. When a link instance or type appears, or a document opens, the handlers
 * fill ExternalDataInstanceInfoCache and add a Lightbox reference for the linked item if it has
 * none. When the last instance of a link type goes away, CleanupLBExternalData either queues
 * associations for removal or drops the reference and its changes. A shared flag suppresses this
 * work while a sync or reload with central is under way.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Structure;
using Autodesk.LightboxDB.UndoRedo;
using LightboxCore;
using LightboxCore.Model;
using LightboxCore.Repository;
using LightboxCoreImpl.UnitOfWork;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Autodesk.CoordinationModelDB;
using Reference = LightboxCore.Model.Reference;

namespace Autodesk.LightboxDB
{
    /// <summary>
    /// Revit loads this as an external DB application and calls OnStartup once before any document
    /// event and OnShutdown once at the end, so every handler below runs only between those two
    /// calls.
    /// </summary>
    public class Main : IExternalDBApplication
    {
        /// <summary>
        /// Set in OnStartup from the registered updater and used again in OnShutdown to unregister
        /// that same updater.
        /// </summary>
        private UpdaterId _assocUpdaterId;

        // Track when we're going thru the process of sync with central, because document
        // renaming and relinquishing ownership will trigger InstanceRemoved and InstanceAdded events
        // which we need to ignore in such cases
        private bool _duringWorksharingSync;

        /// <summary>
        /// Initialization order matters: the configuration helper gets the application and is
        /// initialized before analytics and the in-memory client, which take it as input, and all
        /// handlers are attached before the method reports success.
        /// </summary>
        public ExternalDBApplicationResult OnStartup(ControlledApplication application)
        {
            // Configuration Helper needs to be initialized at the startup, since it'll be used across the add-in.
            ConfigurationHelper.Instance.RvtApp = application;
            ConfigurationHelper.Instance.Initialize();

            // ADP Analytics
            Analytics.LightboxADPAnalytics.Instance.SetApplication(application);

            // Init in memory client
            LightboxClient.InitLightboxClient(ConfigurationHelper.Instance);

            // register document container load events
            application.DocumentOpening += new EventHandler<DocumentOpeningEventArgs>(Application_DocumentOpening);
            // Opening and Opened together bracket the load, so the storage helper can tell whether
            // it is being used during a document open.
            application.DocumentOpened += new EventHandler<DocumentOpenedEventArgs>(Application_DocumentOpened);
            application.DocumentClosing += new EventHandler<DocumentClosingEventArgs>(Application_DocumentClosing);

            // DocumentChanged is used only to notice undo operations that invalidate pending
            // association removals.
            application.DocumentChanged += new EventHandler<DocumentChangedEventArgs>(Application_DocumentChanged);
            application.ExternalDataInstanceAddedIntoDocument += new EventHandler<ExternalDataInstanceAddedIntoDocumentEventArgs>(EDIAdded);
            application.ExternalDataInstanceRemovingFromDocument += new EventHandler<ExternalDataInstanceRemovingFromDocumentEventArgs>(EDIRemoving);
            application.ExternalDataTypeUpdatedDataSourceIntoDocument += new EventHandler<ExternalDataTypeUpdatedDataSourceIntoDocumentEventArgs>(EDTUpdatedDataSource);
            // When Revit resolves a server failure for an external data type, pending association
            // deletions for that document are finished at once.
            application.ExternalDataTypeServerFailureResolutionExecuting += Application_ExternalDataTypeServerFailureResolutionExecuting;

            // Reload-latest and sync-with-central events set and clear _duringWorksharingSync; the
            // Added, Removing and UpdatedDataSource handlers check it before doing any work.
            application.DocumentReloadingLatest += Application_DocumentReloadingLatest;
            application.DocumentReloadedLatest += Application_DocumentReloadedLatest;
            application.DocumentSynchronizingWithCentral += Application_DocumentSynchronizingWithCentral;
            application.DocumentSynchronizedWithCentral += Application_DocumentSynchronizedWithCentral;

            // The repository helper is registered only when the built-in service exists and
            // accepts exactly one active server; in any other case this step is skipped with no
            // error.
            ExternalService service = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.GenericRepoHelperService);
            if (service != null && (service is SingleServerService))
            {
                IExternalServer server = new Autodesk.LightboxDB.UndoRedo.GenericRepoHelper();
                // The server must be added to the service before it can be made the active one by
                // its id.
                service.AddServer(server);
                (service as SingleServerService).SetActiveServer(server.GetServerId());
            }

            // register Lightbox Updater
            AssociationsDynamicUpdater updater = new AssociationsDynamicUpdater();
            // The updater fires on deletion of elements matching the filter; registering it first
            // yields the id needed to attach its trigger.
            UpdaterRegistry.RegisterUpdater(updater);
            _assocUpdaterId = updater.GetUpdaterId();
            ChangeType changeType = Element.GetChangeTypeElementDeletion();
            // Passing true inverts the category filter, so the trigger covers deletions of
            // elements that are not views.
            ElementFilter filter = new ElementCategoryFilter(BuiltInCategory.OST_Views, true);
            UpdaterRegistry.AddTrigger(_assocUpdaterId, filter, changeType);

            // Register callback for webservice requests to external application
            Autodesk.Revit.DB.LightboxClientManager.GetInstance().RegisterLightboxClientCallback(LightboxClientManager.GetInstance().LBClientCallback);

            // Register with Object Library/ClientSDK
            Autodesk.Revit.DB.LightboxClientManager.GetInstance().RegisterStorageHelper(RevitRepoStorageHelper.Instance);

            // Register failure messages
            RvtFailureMessages.Register();

            // Success is returned without a check of the earlier registrations; a failure in any
            // of them would surface as an exception from this method.
            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// Runs when a link type is reloaded and its data source changes; the cache entries for the
        /// old instances are rebuilt from the type's current instances so they carry the new data
        /// source.
        /// </summary>
        private void EDTUpdatedDataSource(object sender, ExternalDataTypeUpdatedDataSourceIntoDocumentEventArgs e)
        {
            // While syncing or reloading from central, editing external data here would become a
            // local modification in the model.
            if (_duringWorksharingSync)
            {
                // don't want to do anything, because then this ends up as a local modification
                // which will throw error when you try to do targeted sync with central
                // and the ExternalData read API will actually go back out on the network
                // and get the latest details before proceeding.
                // This is also intended to happen in situations when the link is opened from
                // its owning location
                return;
            }

            // this event happens when the link type is reloaded and the "DataSource" gets updated
            var mapEdis = ExternalDataTypeManager.GetExternalDataTypes(e.Document, BIM360ExternalDataTypeServer.Id);

            // Only types served by the BIM 360 external data type server are looked up; a type
            // from another server is not in the map and is ignored.
            if (mapEdis != null)
            {
                ExternalDataType edi = null;
                if (mapEdis.TryGetValue(e.TypeId, out edi))
                {
                    // need an updater to update all the pointer element instances so they know where they came from
                    // like latest version and stuff.
                    var instanceIds = ExternalDataInstanceInfoCache.GetInstanceIds(e.Document, e.TypeId);
                    // Cleanup uses the first cached instance only to find the old project and item
                    // ids; with no cached instances FirstOrDefault yields null and the cache
                    // lookup inside the cleanup decides what happens.
                    CleanupLBExternalData(e.Document, e.TypeId, instanceIds.FirstOrDefault());
                    foreach (var instanceId in instanceIds)
                    {
                        // Old entries are removed before the new ones are added so that an
                        // instance id present in both sets ends up holding only the new data
                        // source.
                        ExternalDataInstanceInfoCache.Remove(e.Document, e.TypeId, instanceId);
                    }
                    // ToHashSet removes duplicate instance ids, so each instance gets added to the
                    // cache only once.
                    var newInstanceIds = ExternalDataTypeManager.GetInstancesOfExternalDataType(e.Document, edi).ToHashSet();
                    foreach (var instanceId in newInstanceIds)
                    {
                        ExternalDataInstanceInfoCache.Add(e.Document, e.TypeId, instanceId, e.ProjectId, e.ItemId, edi.DataSource);
                    }
                    // The returned flag is ignored here; a new reference is still added and
                    // committed inside its own unit of work.
                    InitializeLightboxReference(e.Document, edi);
                }
            }
        }

        /// <summary>
        /// Handlers are detached in reverse order of attachment, then the updater and the client
        /// manager registrations are removed.
        /// </summary>
        public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
        {
            application.DocumentSynchronizedWithCentral -= Application_DocumentSynchronizedWithCentral;
            application.DocumentSynchronizingWithCentral -= Application_DocumentSynchronizingWithCentral;
            application.DocumentReloadedLatest -= Application_DocumentReloadedLatest;
            application.DocumentReloadingLatest -= Application_DocumentReloadingLatest;
            application.ExternalDataTypeServerFailureResolutionExecuting -= Application_ExternalDataTypeServerFailureResolutionExecuting;
            application.ExternalDataTypeUpdatedDataSourceIntoDocument -= EDTUpdatedDataSource;
            application.ExternalDataInstanceRemovingFromDocument -= EDIRemoving;
            application.ExternalDataInstanceAddedIntoDocument -= EDIAdded;
            application.DocumentChanged -= Application_DocumentChanged;
            application.DocumentClosing -= Application_DocumentClosing;
            application.DocumentOpened -= Application_DocumentOpened;
            application.DocumentOpening -= Application_DocumentOpening;

            // Uses the id stored at startup; the updater's trigger goes away together with the
            // updater.
            UpdaterRegistry.UnregisterUpdater(_assocUpdaterId);

            // Deregister with Object Library/ClientSDK
            Autodesk.Revit.DB.LightboxClientManager.GetInstance().DeregisterStorageHelper();

            // Deregister callback for webservice requests to external application
            Autodesk.Revit.DB.LightboxClientManager.GetInstance().DeregisterLighboxClientCallback();

            return ExternalDBApplicationResult.Succeeded;
        }

        /// <summary>
        /// Sync finished, so the external data handlers resume normal work.
        /// </summary>
        private void Application_DocumentSynchronizedWithCentral(object sender, DocumentSynchronizedWithCentralEventArgs e)
        {
            _duringWorksharingSync = false;
        }

        /// <summary>
        /// Reload finished, so the external data handlers resume normal work.
        /// </summary>
        private void Application_DocumentReloadedLatest(object sender, DocumentReloadedLatestEventArgs e)
        {
            _duringWorksharingSync = false;
        }

        /// <summary>
        /// From here until the matching Synchronized event, instance removals and additions come
        /// from the sync itself and are ignored.
        /// </summary>
        private void Application_DocumentSynchronizingWithCentral(object sender, DocumentSynchronizingWithCentralEventArgs e)
        {
            _duringWorksharingSync = true;
        }

        /// <summary>
        /// Reload from central also renames and re-creates external data instances, so the same
        /// suppression applies.
        /// </summary>
        private void Application_DocumentReloadingLatest(object sender, DocumentReloadingLatestEventArgs e)
        {
            _duringWorksharingSync = true;
        }

        /// <summary>
        /// The failure resolution forces the association deletions that were queued earlier for
        /// this document.
        /// </summary>
        private void Application_ExternalDataTypeServerFailureResolutionExecuting(object sender, ExternalDataTypeServerFailureResolutionExecutingEventArgs e)
        {
            AssociationsDynamicUpdater.CompleteDeletion(e.Document);
        }

        /// <summary>
        /// Runs before an external data instance leaves the document; Lightbox data is cleaned only
        /// when the removed instance is the last cached one of its type.
        /// </summary>
        private void EDIRemoving(object sender, ExternalDataInstanceRemovingFromDocumentEventArgs e)
        {
            if (_duringWorksharingSync)
            {
                // don't want to remove all the ExternalData and go out to Web in that case since the number of
                // Element removals could be quite large, and ExtData will get re-created in EDIAdded event.
                return;
            }

            var instanceIds = ExternalDataInstanceInfoCache.GetInstanceIds(e.Document, e.TypeId);
            // For example, with cached instances {A, B} removing A does nothing, because B still
            // refers to the same external item; removing B afterwards, with only {B} left,
            // triggers the cleanup.
            if (instanceIds != null && instanceIds.Contains(e.InstanceId) && instanceIds.Count == 1)
            {
                CleanupLBExternalData(e.Document, e.TypeId, e.InstanceId);
            }
        }

        /// <summary>
        /// Removes the Lightbox footprint of an external item: when associations still exist they
        /// are handed to the updater for removal first; otherwise the reference and its recorded
        /// changes are deleted at once.
        /// </summary>
        private void CleanupLBExternalData(Document doc, ElementId typeId, ElementId instanceId)
        {
            // The cache entry supplies the external project and item ids; without one nothing can
            // be matched and the method does nothing.
            var extInstanceInfo = ExternalDataInstanceInfoCache.GetExternalDataInstanceInfo(doc, instanceId);
            if (extInstanceInfo != null)
            {
                // The Lightbox project id is taken from the document, and created if the document
                // has none yet.
                string lbProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                IReferencesRepository refRepo = LightboxCore.Engine.GetReferencesRepository(lbProjectId);
                if (refRepo != null)
                {
                    // A negative result means the repository has no reference for this project and
                    // item pair.
                    int extRefId = refRepo.FindReferenceId(extInstanceInfo.ExternalProjectId, extInstanceInfo.ExternalItemId);

                    int localProjectRefId = ReferencesRepoHelper.GetLocalProjectReferenceId(lbProjectId);
                    Reference localProjReference = ReferencesRepoHelper.FindReference(lbProjectId, localProjectRefId);

                    // Equivalent to extRefId >= 0, so only a found reference continues.
                    if (-1 < extRefId)
                    {
                        // The reference that stands for the local project itself is never dropped
                        // here.
                        if (extRefId != localProjectRefId)
                        {
                            IAssociationsRepository assocRepo = LightboxCore.Engine.GetAssociationsRepository(lbProjectId);
                            if (assocRepo != null)
                            {
                                IEnumerable<Association> associations = assocRepo.FindByExternalReferenceId(extRefId);
                                // When associations exist, the reference is left in place; the
                                // updater removes the associations before the reference can be
                                // dropped.
                                if (associations != null && associations.Any())
                                {
                                    // need to clean the associations before dropping the external ref...
                                    AssociationsDynamicUpdater.AddAssociationsToRemove(doc, extRefId, associations, typeId, instanceId);
                                }
                                else
                                {
                                    // The unit of work groups the reference removal and the change
                                    // removal, and they are written only at Commit.
                                    using (UnitOfWork unitOfWork = new UnitOfWork(lbProjectId, RevitRepoStorageHelper.Instance))
                                    {
                                        // The reference is looked up again inside the unit of
                                        // work; if it is already gone, the commit has nothing to
                                        // write.
                                        Reference extReference = refRepo.FindById(extRefId);
                                        if (null != extReference)
                                        {
                                            refRepo.Remove(extReference);
                                            IChangesRepository changesRepo = LightboxCore.Engine.GetChangesRepository(lbProjectId);
                                            if (changesRepo != null)
                                            {
                                                changesRepo.RemoveByReference(extRefId);
                                            }
                                        }
                                        // Commit runs whether or not a reference was found.
                                        unitOfWork.Commit();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a newly placed link instance to the cache and makes sure its external item has a
        /// Lightbox reference.
        /// </summary>
        private void EDIAdded(object sender, ExternalDataInstanceAddedIntoDocumentEventArgs e)
        {
            if (_duringWorksharingSync)
            {
                // That would mean the ExternalData() has been reloaded, and you don't want to be reloading LB models
                // unless its not already loaded...
                // this pattern is used in every ExternalData() consumer so far...
                return;
            }

            // need to update the cache here
            // 1) currently cache seems to be getting cleared out completely, while LB still tries to use it and this reports out on failure to use it
            // during a link reload.
            // 2) an instance was removed, and a new one is getting added in....
            var mapEdis = ExternalDataTypeManager.GetExternalDataTypeInstances(e.Document, BIM360ExternalDataTypeServer.Id);
            if (mapEdis != null)
            {
                ExternalDataType edi = null;
                // The map here is keyed by instance id, unlike the type-keyed map used in
                // EDTUpdatedDataSource, so it is looked up with the new instance id.
                if (mapEdis.TryGetValue(e.NewInstanceId, out edi))
                {
                    ExternalDataInstanceInfoCache.Add(e.Document, e.TypeId, e.NewInstanceId, e.ProjectId, e.ItemId, edi.DataSource);
                    InitializeLightboxReference(e.Document, edi);
                }
            }
        }

        /// <summary>
        /// Releases per-document state when a project document closes; family documents are skipped
        /// because no Lightbox state is kept for them.
        /// </summary>
        private void Application_DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            Document doc = e.Document;
            if (null == doc || doc.IsFamilyDocument)
            {
                return; // skip families
            }

            // The storage helper is told first, then pending association data and cached link
            // instances for this document are dropped.
            RevitRepoStorageHelper.DocumentClosing(doc);

            AssociationsDynamicUpdater.RemoveData(doc);
            ExternalDataInstanceInfoCache.RemoveAll(doc);
        }

        /// <summary>
        /// The flag stays true until DocumentOpened clears it.
        /// </summary>
        private void Application_DocumentOpening(object sender, DocumentOpeningEventArgs e)
        {
            RevitRepoStorageHelper.Instance.DuringDocumentOpen = true;
        }

        /// <summary>
        /// Clears the open flag, repairs association data, then updates auto-updating links to
        /// their latest data and rebuilds the instance cache and references.
        /// </summary>
        private void Application_DocumentOpened(object sender, DocumentOpenedEventArgs e)
        {
            // Cleared before the family check, so a family document open also resets the flag.
            RevitRepoStorageHelper.Instance.DuringDocumentOpen = false;

            Document doc = e.Document;
            if (null == doc || doc.IsFamilyDocument)
            {
                return; // skip families
            }

            RevitRepoStorageHelper.DocumentOpened(doc);

            // Elements removed while the document was upgraded on open are handled before any link
            // update runs.
            AssociationsDynamicUpdater.HandleElementsDeletedOnDocUpgrade(doc);

            LightboxClientManager.GetInstance().LBClientCallback.UpdateGraphicsForElementsThatRequestedAssociationInfoOnOpen(doc);

            // update ExtData
            IDictionary<ElementId, ExternalDataType> mapEdis = ExternalDataTypeManager.GetExternalDataTypes(doc, BIM360ExternalDataTypeServer.Id);
            // Nothing past this point runs unless the document holds at least one BIM 360 link
            // type.
            if (mapEdis != null && mapEdis.Any())
            {
                // The same debug mode that turns off automatic link updates turns on the category
                // refresh at the end of this method.
                if (!Application.IsDebugModeSet("DisableExternalDataInstanceAutoUpdate"))
                {
                    bool modified = false;
                    // All link updates share one transaction, so the model gets one undo step or
                    // none.
                    using (Transaction tx = new Transaction(doc, Properties.Resources.String_UpdateExternalData))
                    {
                        if (TransactionStatus.Started == tx.Start())
                        {
                            try
                            {
                                // Any exception from an update skips the rest of the loop, and the
                                // finally block still restores the login prompt.
                                foreach (var kvp in mapEdis)
                                {
                                    var handleTypeId = kvp.Key;
                                    var edi = kvp.Value;
                                    // check for auto-update first, before going to web services.
                                    if (ShouldUpdateLinkToLatestExternalDataOnOpen(doc, edi, handleTypeId))
                                    {
                                        // Using |= keeps modified true once any link changes; for
                                        // example results false, true, false give true.
                                        modified |= ExternalDataTypeManager.UpdateLinkToLatestExternalData(doc, handleTypeId);

                                        // After the first update has run, further updates in this
                                        // loop do not show the login dialog again.
                                        Authenticator.ShowLoginUI = false;
                                    }
                                }
                            }
                            finally
                            {
                                // Restores the default even when an update throws.
                                Authenticator.ShowLoginUI = true;
                            }
                        }

                        // If no link changed, or the transaction never started, the commit is
                        // skipped.
                        if (modified)
                        {
                            tx.Commit();
                        }
                        else
                        {
                            // make sure we didn't leave the model with any empty transactions.
                            tx.RollBack();
                        }
                    }
                }

                // The instance map is read after the link updates, so cached data sources reflect
                // any updated links.
                IDictionary<ElementId, ExternalDataType> instances = ExternalDataTypeManager.GetExternalDataTypeInstances(doc, BIM360ExternalDataTypeServer.Id);
                if (instances != null && instances.Any())
                {
                    using (Transaction instanceUpdateTransaction = new Transaction(doc, Properties.Resources.String_UpgradeReferencesData))
                    {
                        bool modified = false;
                        // The status of Start is not checked; when nothing is modified the
                        // transaction is never committed, and disposing it undoes any changes it
                        // holds.
                        instanceUpdateTransaction.Start();
                        foreach (var kvp in instances)
                        {
                            var edi = kvp.Value;
                            var projectId = ExternalDataTypeUtils.GetProjectId(edi);
                            var itemId = ExternalDataTypeUtils.GetItemId(edi);
                            // The type id is null when the instance element or its type cannot be
                            // found, and the cache entry is added with that null.
                            var typeId = e.Document?.GetElement(kvp.Key)?.GetTypeId();
                            ExternalDataInstanceInfoCache.Add(doc, typeId, kvp.Key, projectId, itemId, edi.DataSource);
                            // The call is placed before || so it runs for every instance; putting
                            // modified first would skip reference creation once any earlier
                            // instance returned true.
                            modified = InitializeLightboxReference(doc, edi) || modified;
                        }
                        if (modified)
                        {
                            instanceUpdateTransaction.Commit();
                        }
                    }
                }

                // Test path: link categories are refreshed from the server, because automatic
                // updates were skipped above.
                if (Application.IsDebugModeSet("DisableExternalDataInstanceAutoUpdate"))
                {
                    UpdateLinkCategoriesForRegressionTests(doc, mapEdis);
                }
            }
        }

        private void Application_DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            Document doc = e.GetDocument();
            if (null == doc || doc.IsFamilyDocument)
            {
                return; // skip families
            }

            // An undone transaction can take back deletions the updater had queued, so pending
            // associations for this document are cleared.
            if (e.Operation == UndoOperation.TransactionUndone)
            {
                AssociationsDynamicUpdater.ClearPendingAssociationsForDocument(doc);
            }
        }

        /// <summary>
        /// Returns true only when a new reference was added for the link's project and lineage; an
        /// invalid or missing link gives false, with no repository work.
        /// </summary>
        private bool InitializeLightboxReference(Document doc, ExternalDataType edi)
        {
            bool result = false;
            if (null != doc && null != edi)
            {
                // Version information read from the link decides whether it names a real project
                // and lineage; if it is not valid, no reference is created.
                ProjectVersionsInfo projectVersionsInfo = ExternalDataTypeUtils.GetProjectVersionsInformation(edi);
                if (projectVersionsInfo.IsValid())
                {
                    try
                    {
                        // Any exception from here on, including from creating the project id, is
                        // caught below and turned into a debug warning with result left as set.
                        string lbProjectId = RevitRepoStorageHelper.GetOrCreateLightboxProjectId(doc);
                        using (UnitOfWork unitOfWork = new UnitOfWork(lbProjectId, RevitRepoStorageHelper.Instance))
                        {
                            IReferencesRepository refRepo = LightboxCore.Engine.GetReferencesRepository(lbProjectId);
                            if (refRepo != null)
                            {
                                int extRefId = refRepo.FindReferenceId(projectVersionsInfo.ProjectId, projectVersionsInfo.LineageId);
                                // A negative id means no reference yet; for example -1 adds one
                                // with the link's current version as LastKnownVersion.
                                if (0 > extRefId)
                                {
                                    result = true;
                                    Reference extReference = refRepo.Add(new Reference()
                                    {
                                        ProjectId = projectVersionsInfo.ProjectId,
                                        ProjectRegion = projectVersionsInfo.ProjectRegion,
                                        LineageId = projectVersionsInfo.LineageId,
                                        LastKnownVersion = projectVersionsInfo.CurrVer
                                    });
                                }
                            }
                            // Commit runs even when the reference already existed or the
                            // repository was not available.
                            unitOfWork.Commit();
                        }
                    }
                    catch (Exception)
                    {
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Failed to initialize Changes Tracking for this reference", "Alex Sample", "2021/07/26");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Auto update needs both the link's AutoUpdate flag and a positive compliance agreement
        /// value on the type element; a missing element leaves the flag's answer in place.
        /// </summary>
        private bool ShouldUpdateLinkToLatestExternalDataOnOpen(Document doc, ExternalDataType edi, ElementId handleTypeId)
        {
            bool result = edi.AutoUpdate;
            if (result)
            {
                // go directly from Model to check LCTA has not been set to Strong
                var element = doc.GetElement(handleTypeId);
                if (null != element)
                {
                    // The parameter is read as an integer: 0 or a negative value turns auto update
                    // off, any value above 0 keeps it on.
                    bool autoUpdate = 0 < element.get_Parameter(BuiltInParameter.LINK_COMPLIANCE_TEAM_AGREEMENT).AsInteger();
                    if (!autoUpdate)
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Used only in the debug mode that disables automatic updates: asks the server for newer
        /// data per link and copies changed object categories onto the link type.
        /// </summary>
        private void UpdateLinkCategoriesForRegressionTests(Document doc, IDictionary<ElementId, ExternalDataType> mapTypeId2Edt)
        {
            foreach (KeyValuePair<ElementId, ExternalDataType> kvp in mapTypeId2Edt)
            {
                var edt = kvp.Value;
                if (null != edt)
                {
                    string projectId = ExternalDataTypeUtils.GetProjectId(edt);
                    string itemId = ExternalDataTypeUtils.GetItemId(edt);

                    ElementId handleTypeId = kvp.Key;

                    // Waiting on Result blocks this thread until the server check finishes, one
                    // link after another.
                    ExternalDataType refreshedEdt = Task.Run(async () =>
                    {
                        var edtLatest = await BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().CheckItemForNewerData(edt, projectId, itemId, false);
                        return edtLatest;
                    }).Result;

                    if (null != refreshedEdt)
                    {
                        var originalCategories = edt.GetObjectCategories();
                        var updatedCategories = refreshedEdt.GetObjectCategories();
                        // Categories are written back only when both lists exist and differ in
                        // content or order; equal sequences leave the type untouched.
                        if (null != originalCategories && null != updatedCategories && !originalCategories.SequenceEqual(updatedCategories))
                        {
                            edt.SetObjectCategories(updatedCategories);
                            ExternalDataTypeManager.UpdateExternalDataTypeForLink(doc, handleTypeId, edt);
                        }
                    }
                }
            }
        }
    }
}
