/*
 * Drives a dockable page that reviews the changes between versions of cloud coordination models
 * linked into open Revit documents. Revit events (document opened, changed or closing, view
 * activated, pane shown or hidden) rebuild a per-document cache of coordination model instances
 * through CacheDataManager and push it to the page view. Page callbacks store the chosen versions,
 * change filters and selected objects in per-document page contexts held by _contexts.
 * UpdateHighlight compares a page context with the last applied highlight context to decide
 * whether temporary graphics overrides must be redone. Changes between two versions are queried on
 * demand, turned into object trees and property diffs, cached per document, and can trigger a
 * download of previous-version geometry into a per-process temp folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using UserInterfaceUtility;
using Autodesk.CoordinationModelDB;
using Autodesk.CoordinationModelDB.ForgeUtils;
using Autodesk.LightboxDB;
using Autodesk.LightboxUI.Data;
using Autodesk.LightboxUI.Event;
using Autodesk.LightboxUI.Properties;
using LightboxCore;
using LightboxCore.Model;
using Utils = Autodesk.CoordinationModelDB.ForgeUtils.Utils;
using LightboxClientManager = Autodesk.Revit.DB.LightboxClientManager;

namespace Autodesk.LightboxUI.ChangesReview
{
    /// <summary>
    /// Sits between the page view and the Revit-side data. It owns the document cache, the page and
    /// highlight contexts and a download manager. It is the only place here that raises
    /// SelectedObjectsContextChanged.
    /// </summary>
    public class ChangesReviewController
    {
        /// <summary>
        /// Signature of the SelectedObjectsContextChanged event. Its arguments carry the selected
        /// item id, a leaf flag, the selected objects and the model versions they belong to.
        /// </summary>
        public delegate void SelectedObjectsContextChangedEventHandler(object sender, SelectedObjectsContextChangedEventArgs e);

        /// <summary>
        /// Links the controller and the view in both directions, then sets the static session temp
        /// folder under LocalApplicationData plus "Lightbox". Because _sRevitSessionTempFolder is
        /// static, each new controller sets the folder used by every instance.
        /// </summary>
        public ChangesReviewController(ChangesReviewPanePage view)
        {
            _pageView = view;
            _pageView.SetInteropController(this);
            _sRevitSessionTempFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Lightbox");

            // Id of the running process, so every Revit session writes its downloads into its own
            // numbered subfolder.
            var hostProcessID = System.Diagnostics.Process.GetCurrentProcess().Id;
            if (hostProcessID > 0)  //use the host process id to keep this session's temp folder apart from other sessions
                _sRevitSessionTempFolder = Path.Combine(_sRevitSessionTempFolder, $"{hostProcessID}");
            else    //otherwise add a guid
                _sRevitSessionTempFolder = Path.Combine(_sRevitSessionTempFolder, Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Pushes the current document's coordination model list and the page context's selected
        /// versions to the view. When the page context has no loaded changes, it also raises an
        /// empty selection event so listeners drop any shown selection. Nothing happens without a
        /// cache manager. Unless checkPageVisible is false, nothing happens while the changes
        /// review pane is hidden.
        /// </summary>
        private void UpdatePageViewState(bool checkPageVisible = true)
        {
            if (CacheDataManager != null)
            {
                if (!checkPageVisible || ChangesDockablePanesHelper.GetInstance().ChangesReviewPaneIsShown())
                {
                    ChangesReviewDataCache dataCache = CacheDataManager.GetCurrentDocData();                    
                    ChangesContext pageContext = _contexts.GetPageContext(CacheDataManager.CurrentDoc);
                    // Both arguments can be null when the current document has no cache entry or
                    // no page context. The view then receives nulls instead of empty lists.
                    _pageView?.UpdateCoordinationModelsData(dataCache?.GetJSCoordinationModelsList(), pageContext?.SelectedModelVersions);

                    // Any missing link in context, ChangesBetweenVersions or Changes counts as "no
                    // changes loaded".
                    if (pageContext == null || pageContext.ChangesBetweenVersions == null || pageContext.ChangesBetweenVersions.Changes == null)
                    {
                        // An empty item id, a non-leaf flag, an empty object set and a fresh
                        // JSModelVersions together mean "nothing selected".
                        SelectedObjectsContextChangedEventArgs eArgs = new SelectedObjectsContextChangedEventArgs(string.Empty, false, new HashSet<JSChangedObject>(), new JSModelVersions());
                        OnSelectedObjectsContextChanged(eArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the page when the pane becomes visible. A null uiApp makes the call a no-op.
        /// </summary>
        internal void ShowPageView(Autodesk.Revit.UI.UIApplication uiApp)
        {
            if (uiApp != null)
            {
                // In the internal utilities debug mode, the coloring data is configured again on
                // each show.
                if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("Lightbox_InternalUtilities"))
                {                    
                    Autodesk.LightboxDB.DBConfigurationHelper.Instance.ConfigureColoringData();
                }
                // The theme is refreshed before the data. False skips the pane-visibility check,
                // so the data is pushed whatever the pane reports as its shown state at this
                // moment.
                _pageView?.UpdateTheme();
                UpdatePageViewState(false);                
            }
        }

        /// <summary>
        /// Writes the page's current HTML to a file for journal-driven tests and records a journal
        /// event first. The name pattern holds a {0:D3} placeholder, which .NET formatting renders
        /// as three zero-padded digits.
        /// </summary>
        internal async Task DumpPageContent()
        {
            // Blocks the calling thread for one second before the HTML is read. The await below
            // starts only after this pause.
            System.Threading.Thread.Sleep(1000); // make sure our page is updated.
            string htmlSource = await _pageView.GetHtmlSourceAsync();
            _pageView.JournalAsyncEvent("Dumped changes review content.");
            DumpPaletteUtils.DumpContent(htmlSource, "palette.ChangesReview.{0:D3}.html");
        }

        /// <summary>
        /// When the pane is shown, the page is refreshed. When it is hidden, the dependent details
        /// pane is hidden too, so the details pane is not left open on its own.
        /// </summary>
        public void OnAppDockableFrameVisibilityChanged(Autodesk.Revit.UI.UIApplication uiApp, Boolean shown)
        {
            if (shown)
            {
                ShowPageView(uiApp);
            }
            else
            {
                ChangesDockablePanesHelper.GetInstance().ShowChangesDetailsPane(false);
            }
        }

        /// <summary>
        /// Reacts only when the activated view belongs to a different document than the cached
        /// current one. Switching between views of the same document changes nothing, because
        /// Equals on the document returns true.
        /// </summary>
        public void OnViewActivated(Autodesk.Revit.UI.UIApplication UIApp, Document doc, View view)
        {
            if (doc != null && view != null)
            {
                if (CacheDataManager != null)
                {
                    if (CacheDataManager.CurrentDoc == null || !CacheDataManager.CurrentDoc.Equals(doc))
                    {
                        CacheDataManager.CurrentDoc = doc;
                        UpdatePageViewState();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the coordination model data with the default arguments, which keep only loaded
        /// cloud models, and stores it for the new document. GetCoordinationModelsData returns null
        /// when the document has no external data instances for this server. Such documents get no
        /// cache entry, but the page is still refreshed.
        /// </summary>
        internal void OnDocumentOpened(Document document)
        {
            if (CacheDataManager != null)
            {
                Dictionary<ElementId, JSCoordinationModel> docCoordinationModels = GetCoordinationModelsData(document);
                if (docCoordinationModels != null)
                {
                    CacheDataManager.SetDocData(document, docCoordinationModels);
                }
            }

            UpdatePageViewState();
        }

        /// <summary>
        /// The cache entry and the contexts are dropped before the refresh, so the page update that
        /// follows no longer finds the closing document's data or contexts.
        /// </summary>
        internal void OnDocumentClosing(Autodesk.Revit.DB.Document doc)
        {
            if (CacheDataManager != null)
            {
                CacheDataManager.RemoveDoc(doc);
            }

            if (_contexts != null)
            {
                _contexts.RemoveDocContexts(doc);
            }

            UpdatePageViewState();
        }

        /// <summary>
        /// Keeps the cache and any active highlight consistent with element edits. Added and
        /// modified ids are treated as possible new or altered coordination model instances.
        /// Deleted ids are checked against the cached instances. UpdateDocData merges both into the
        /// cache. When the pane is shown, the returned flags decide whether the page list is
        /// refreshed and whether the current highlight is adjusted.
        /// </summary>
        internal void OnDocumentChanged(Autodesk.Revit.DB.Document doc, HashSet<ElementId> addedIds, HashSet<ElementId> deletedIds, HashSet<ElementId> modifiedIds)
        {
            // Returns early when all three sets are null or empty, so a plain transaction with no
            // element changes costs nothing.
            if ((addedIds != null && addedIds.Count > 0) || (deletedIds != null && deletedIds.Count > 0) || (modifiedIds != null && modifiedIds.Count > 0))
            {
                if (CacheDataManager != null)
                {
                    HashSet<ElementId> candidateRevitIds = null;
                    Dictionary<ElementId, JSCoordinationModel> cmInstances = null;
                    // The candidates are the union of added and modified ids. Each set may be null
                    // on its own.
                    if ((addedIds != null && addedIds.Count > 0) || (modifiedIds != null && modifiedIds.Count > 0))
                    {
                        // Example: added {5} and modified {7} give candidates {5, 7}. Added null
                        // and modified {7} give {7}. Added {5} and modified null give {5}.
                        if(addedIds != null)
                        {
                            candidateRevitIds = new HashSet<ElementId>(addedIds);
                            if (modifiedIds != null)
                            {
                                candidateRevitIds.UnionWith(modifiedIds);
                            }
                        } 
                        else if(modifiedIds != null)
                        {
                            candidateRevitIds = new HashSet<ElementId>(modifiedIds);
                        }
                        
                        // Queries with onlyLoadedCms and bOnlyCloudCMs both false and filters to
                        // the candidates, so unloaded and non-cloud instances touched by the edit
                        // still reach the cache.
                        if (candidateRevitIds != null && candidateRevitIds.Count > 0)
                            cmInstances = GetCoordinationModelsData(doc, false, false, candidateRevitIds);
                    }

                    // try to see if we remove any CMs during this change
                    HashSet<ElementId> removedCMRevitIds = new HashSet<ElementId>();
                    // Deleted ids are matched against the instance map of CacheDataManager's
                    // current document, not against doc.
                    if (deletedIds != null && deletedIds.Count > 0)
                    {
                        ChangesReviewDataCache dataCache = CacheDataManager.GetCurrentDocData();
                        if (dataCache != null)
                        {
                            Dictionary<ElementId, string> rvtCmDataSources = dataCache.GetRvtCoordinationModels();
                            foreach (ElementId deletedElemId in deletedIds)
                            {
                                string bim360DataSource;
                                // Only ids that the cache maps to a non-empty data source count as
                                // removed coordination model instances. Other deleted elements are
                                // ignored.
                                if (rvtCmDataSources.TryGetValue(deletedElemId, out bim360DataSource) && !string.IsNullOrEmpty(bim360DataSource))
                                {
                                    removedCMRevitIds.Add(deletedElemId);
                                }
                            }
                        }
                    }

                    // The result is a flags value. TypeModified and InstanceModified are tested
                    // separately below, so both can apply to one change.
                    ChangesReviewDataCache.CMChangesReviewCacheUpdateResult result = CacheDataManager.UpdateDocData(doc, cmInstances, removedCMRevitIds);
                    // Page and highlight work is skipped while the pane is hidden. The cache above
                    // is still kept current.
                    if (ChangesDockablePanesHelper.GetInstance().ChangesReviewPaneIsShown())
                    {
                        // A type-level change can alter the list of coordination models, so the
                        // page list is re-sent.
                        if (result.HasFlag(ChangesReviewDataCache.CMChangesReviewCacheUpdateResult.TypeModified))
                        {
                            UpdatePageViewState();
                        }
                        
                        // Validate current highlighted
                        if (result.HasFlag(ChangesReviewDataCache.CMChangesReviewCacheUpdateResult.TypeModified) || result.HasFlag(ChangesReviewDataCache.CMChangesReviewCacheUpdateResult.InstanceModified))
                        {
                            // Highlight work needs new or modified candidates or removed
                            // instances. If neither exists, the highlight context cannot have
                            // changed.
                            if ((candidateRevitIds != null && candidateRevitIds.Any()) || (removedCMRevitIds != null && removedCMRevitIds.Any()))
                            {
                                // Re-queries with only loaded cloud models, so only instances that
                                // can actually show external objects are added to the highlight.
                                // When only deletions happened, candidateRevitIds is null, and a
                                // null filter makes the query return every qualifying instance in
                                // the document.
                                Dictionary<ElementId, JSCoordinationModel> candidateNewCmInstances = GetCoordinationModelsData(doc, true, true, candidateRevitIds);                                
                                UpdateExistingHighlight(doc, candidateNewCmInstances, removedCMRevitIds);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The journal line is written only under the palette test debug mode, where scripted tests
        /// wait for it.
        /// </summary>
        internal void OnPageInitialized()
        {
                if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("WebUI_CMChanges_Palette_Test"))
                {
                            _pageView?.JournalAsyncEvent("Changes review page loading completed.");
                }
        }

        /// <summary>
        /// Adjusts an existing highlight after model edits without rebuilding it. New instances of
        /// the highlighted data source get copies of the highlight data of one already highlighted
        /// instance. Instances whose data source differs from the highlighted one, and deleted ids
        /// that still carry temporary overrides, lose their overrides and color overrides and are
        /// removed from the context. Each change writes the context back through
        /// SetHighlightContext.
        /// </summary>
        private void UpdateExistingHighlight(Document doc, Dictionary<ElementId, JSCoordinationModel> cmInstances, HashSet<ElementId> deletedIds)
        {
            if (ChangesDockablePanesHelper.GetInstance().ChangesReviewPaneIsShown() && doc != null)
            {
                if ((cmInstances != null && cmInstances.Any()) || (deletedIds != null && deletedIds.Any()))
                {
                    if (_contexts != null)
                    {
                        ChangesContext context = _contexts.GetHighlightContext(doc);
                        if (context != null)
                        {
                            HashSet<ElementId> showErrIds = new HashSet<ElementId>();
                            // Requires a highlight bound to a data source with at least one
                            // highlighted element. Without that there is nothing to copy from and
                            // nothing to remove.
                            if (context.ChangesBetweenVersions != null && !string.IsNullOrEmpty(context.ChangesBetweenVersions.DataSource) &&
                                context.HighlightedRvtElementsData != null && context.HighlightedRvtElementsData.Any())
                            {
                                HashSet<ElementId> candidateHighlightIds = new HashSet<ElementId>();

                                if (cmInstances != null && cmInstances.Any())
                                {
                                    foreach (var kvpCmInstance in cmInstances)
                                    {
                                        // Example: the highlighted data source is "A" and element
                                        // 10 is already highlighted. From cmInstances {10:A, 11:A,
                                        // 12:B}, 11 becomes a candidate, 12 goes to the error set,
                                        // and 10 is left alone because it is already highlighted
                                        // with a matching source.
                                        if (!context.HighlightedRvtElementsData.ContainsKey(kvpCmInstance.Key) &&
                                         kvpCmInstance.Value.DataSource == context.ChangesBetweenVersions.DataSource)
                                        {
                                            candidateHighlightIds.Add(kvpCmInstance.Key);
                                        } else if(kvpCmInstance.Value.DataSource != context.ChangesBetweenVersions.DataSource)
                                        {
                                            showErrIds.Add((kvpCmInstance.Key));
                                        }
                                    }
                                }
                                
                                if (candidateHighlightIds.Any())
                                {
                                    HashSet<HighlightHelper.ExternalDataInstanceObjectsHighlightData> extraData = new HashSet<HighlightHelper.ExternalDataInstanceObjectsHighlightData>();

                                    // copy the highlight data of the first highlighted instance to the new instances
                                    var firstKvp = context.HighlightedRvtElementsData.First();
                                    // The template is whichever entry First() yields from the
                                    // highlighted elements. Every candidate receives copies of
                                    // that entry's highlight data.
                                    var extraFirstKvPValue = firstKvp.Value;
                                    if (extraFirstKvPValue != null && extraFirstKvPValue.Any())
                                    {
                                        foreach (ElementId newInstanceId in candidateHighlightIds)
                                        {
                                            foreach(HighlightHelper.ExternalDataInstanceObjectsHighlightData hData in extraFirstKvPValue)
                                            {
                                                // Copies the template entry, then re-targets the
                                                // copy to the new instance. Example: a template of 3
                                                // entries and 2 new instances add 6 entries to
                                                // extraData.
                                                HighlightHelper.ExternalDataInstanceObjectsHighlightData em = new HighlightHelper.ExternalDataInstanceObjectsHighlightData(hData);
                                                em.InstanceId = newInstanceId;
                                                extraData.Add(em);
                                            }
                                        }
                                    }

                                    if (extraData.Any())
                                    {
                                        // The new entries are drawn as temporary highlights with
                                        // an empty second id set, merged into the context, and the
                                        // context is stored back.
                                        HighlightHelper.TemporaryHighlightObjects(doc, extraData, new HashSet<ElementId>());
                                        context.AddHighlightedElementsData(extraData);
                                        _contexts.SetHighlightContext(doc, context);
                                    }
                                }

                                if ((deletedIds != null && deletedIds.Any()) || showErrIds.Count > 0)
                                {
                                    // The current temporary overrides are intersected with the
                                    // deleted ids. Only deleted elements that were actually
                                    // highlighted join the removal set.
                                    HashSet<ElementId> lbOverridesIds = LightboxClientManager.GetInstance().GetTemporaryGraphicsOverrides(doc).ToHashSet();
                                    foreach (var lbOId in lbOverridesIds)
                                    {
                                        if (deletedIds.Contains(lbOId))
                                        {
                                            showErrIds.Add(lbOId);
                                        }
                                    }

                                    if (showErrIds != null && showErrIds.Any())
                                    {
                                        // Removal runs on two layers. The temporary graphics
                                        // overrides are removed for all ids at once, then the data
                                        // server's color overrides are removed one element at a
                                        // time under the highlighted data source.
                                        LightboxClientManager.GetInstance().RemoveTemporaryGraphicsOverrides(doc, showErrIds);
                                        BIM360ExternalDataTypeServer dataServer = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer();
                                        if (dataServer != null)
                                        {
                                            foreach (ElementId revitElId in showErrIds)
                                                dataServer.RemoveColorOverrides(doc, context.ChangesBetweenVersions.DataSource, revitElId);
                                        }

                                        // The context drops the removed ids and is written back,
                                        // so later passes do not treat them as highlighted.
                                        context.RemoveHighlightedElementsData(showErrIds);
                                        _contexts.SetHighlightContext(doc, context);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the document's cache entry with all cloud instances, loaded or not
        /// (onlyLoadedCms false, bOnlyCloudCMs true), then refreshes the page.
        /// </summary>
        internal void SetCoordinationModelsCacheData(Document doc)
        {
            Dictionary<ElementId, JSCoordinationModel> dataModels = GetCoordinationModelsData(doc, false, true);            
            CacheDataManager.SetDocData(doc, dataModels);
            UpdatePageViewState();
        }

        /// <summary>
        /// Empty on purpose. The existing comment gives the reason.
        /// </summary>
        internal void OnDocumentSaving(Document doc)
        {
            // saving the document should have no impact on our change reviews
        }

        /// <summary>
        /// Counter shared by all instances. It numbers the download subfolders 1, 2, 3 and so on
        /// inside the session temp folder. It is only read and incremented under the
        /// downloadRequest lock.
        /// </summary>
        private static int _sIncrementDownloadRequest = 0;
        /// <summary>
        /// Lock object guarding _sIncrementDownloadRequest, so concurrent downloads take distinct
        /// folder numbers.
        /// </summary>
        private static object downloadRequest = new object(); 
        /// <summary>
        /// Per-process temp root computed in the constructor. Downloads go into numbered subfolders
        /// of it, and it is handed to the SVF path cache.
        /// </summary>
        private static string _sRevitSessionTempFolder = string.Empty;

        /// <summary>
        /// Raised with an empty selection when versions change or no changes are loaded, and with
        /// the real selection from SetSelectedObjectsContext.
        /// </summary>
        public event SelectedObjectsContextChangedEventHandler? SelectedObjectsContextChanged;
        /// <summary>
        /// Raises SelectedObjectsContextChanged with this controller as sender. The
        /// null-conditional call makes it a no-op when nobody is subscribed.
        /// </summary>
        protected void OnSelectedObjectsContextChanged(SelectedObjectsContextChangedEventArgs e)
        {
            SelectedObjectsContextChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Returns the cached changes for an item and version pair, or queries them. On a query, a
        /// loading indicator is shown and the result is cached only when it has no error and any
        /// needed previous-version geometry is available locally or was downloaded. A result that
        /// was not cached is still returned, so the page can show errors, and the next call for the
        /// same versions queries again.
        /// </summary>
        internal async Task<JSModelChangesBetweenVersions> GetOrRequestModelChangesBetweenVersions(Document doc, string itemId, JSVersion versionPrev, JSVersion versionRef)
        {
            ModelChangesBetweenVersions ret = null;

            if (CacheDataManager != null)
            {
                ChangesReviewDataCache dataCache = CacheDataManager.GetDocData(doc);
                if (dataCache != null)
                {
                    // this is how the JS interface will send it, so we need to search manually
                    ret = dataCache.GetModelChangesBetweenVersions(itemId, versionPrev, versionRef);

                    // Cache miss: this path shows the loading indicator, queries the service and
                    // possibly downloads geometry.
                    if (ret == null)
                    {
                        // jsCM can be null for an unknown itemId. RequestChangesBetweenVersions
                        // then returns null, and the method returns a wrapper around null.
                        JSCoordinationModel jsCM = dataCache.GetJSCoordinationModel(itemId);

                        // Display a processing view message to the user
                        _pageView?.ShowLoading(true);

                        ret = await RequestChangesBetweenVersions(doc, jsCM, versionPrev, versionRef);

                        if (ret != null)
                        {
                            bool addToCache = false;
                            bool cacheUpdateResult = false;
                            // A non-empty Error means the query failed (for example "Processing").
                            // The result is returned but not cached, so the page shows the error
                            // and a later call queries again.
                            if (string.IsNullOrEmpty(ret.Error))
                            {
                                addToCache = true;

                                if (ret.Changes != null)
                                {
                                    // Only deleted and modified elements need previous-version
                                    // geometry, because they are drawn from the previous version.
                                    // A result with only added elements is cached without any
                                    // download.
                                    if (ret.Changes.DeletedElements > 0 || ret.Changes.ModifiedElements > 0)
                                    {
                                        // we only need geometry for modified and deleted elements, but not for added ones

                                        // first try to render local
                                        string pathToSVF = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().GetLocalPathToModelViewVersionFromCache(itemId, versionPrev.VersionLabel);
                                        // An empty path means no local SVF for this item and
                                        // previous version label is known yet, so the version list
                                        // is fetched to find the version to download.
                                        if (string.IsNullOrEmpty(pathToSVF))
                                        {
                                            // try to get the model from the space
                                            List<BIMVersion>? bimVersions = null;
                                            // The query result is ignored here. Only the returned
                                            // version list is used.
                                            BIM360ExternalDataTypeServer.GetAllVersionsForCloudCoordinationModel(jsCM.ProjectId, jsCM.ItemId, out bimVersions);
                                            if (bimVersions != null)
                                            {
                                                // The version is matched by display label,
                                                // case-insensitively. Example: a previous label "3"
                                                // matches the version whose DisplayVersion prints as
                                                // "3". No match skips the download, and the changes
                                                // are then still cached.
                                                BIMVersion? jsBimVersion = bimVersions.Where(e => string.Compare(e.DisplayVersion.ToString(), versionPrev.VersionLabel, true) == 0).FirstOrDefault();
                                                if (jsBimVersion != null)
                                                {
                                                    // Set to true once the version is found. The
                                                    // download below overwrites it with its own success
                                                    // flag.
                                                    cacheUpdateResult = true;
                                                    if (_dm != null)
                                                    {
                                                        Stopwatch downloadTimer = new Stopwatch();
                                                        downloadTimer.Start();

                                                        // Stays 0 unless the download throws an
                                                        // AggregateException. It separates a real download
                                                        // error from a download that is still in progress.
                                                        int downloadMultithreadedExceptionCount = 0;

                                                        try
                                                        {
                                                            // downloaded into this session's temp folder
                                                            string tempDownloadLocation = string.Empty;

                                                            // Example: two overlapping requests in a process
                                                            // with id 1234 receive ...\Lightbox\1234\1 and
                                                            // ...\Lightbox\1234\2, so their files cannot
                                                            // collide.
                                                            lock (downloadRequest)
                                                            {                                                                
                                                                _sIncrementDownloadRequest++;
                                                                tempDownloadLocation = Path.Combine(_sRevitSessionTempFolder, _sIncrementDownloadRequest.ToString());
                                                            }

                                                            // download only when path exists
                                                            if (!string.IsNullOrEmpty(tempDownloadLocation))
                                                            {
                                                                (cacheUpdateResult, pathToSVF) = await _dm.DownloadSvfAssetsAsync(tempDownloadLocation, jsBimVersion.Base64VersionId, jsCM.ModelViewName, jsCM.ProjectRegion);
                                                            }
                                                        }
                                                        catch (AggregateException ae)
                                                        {
                                                            // Flattening turns nested aggregate exceptions into
                                                            // one list, so the count reflects every failed
                                                            // asset.
                                                            var flattenAE = ae.Flatten();
                                                            downloadMultithreadedExceptionCount = flattenAE.InnerExceptions.Count();
                                                            cacheUpdateResult = false;  //the downloading process of certain asset(s) encounters an error
                                                        }

                                                        // The timer is stopped, but its elapsed time is not
                                                        // read afterwards.
                                                        downloadTimer.Stop();

                                                        // success
                                                        if (cacheUpdateResult)
                                                        {
                                                            // The downloaded path is registered for this item
                                                            // and previous label together with the session
                                                            // folder, then the object categories of that version
                                                            // are cached as well.
                                                            if (!string.IsNullOrEmpty(pathToSVF))
                                                            {
                                                                Stopwatch addToCacheTimer = Stopwatch.StartNew();
                                                                // This timer is stopped but its value is not read
                                                                // afterwards.
                                                                BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().AddLocalPathToModelViewVersionInCache(itemId, versionPrev.VersionLabel, pathToSVF, _sRevitSessionTempFolder);
                                                                addToCacheTimer.Stop();

                                                                // we need to load the objects categories as well to not recompute it
                                                                await BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().ModelViewObjects.GetOrCacheAllObjectCategories(jsCM.ProjectId, jsCM.ProjectRegion, jsCM.ItemId, jsBimVersion.Id, versionPrev.VersionLabel, jsCM.ModelViewName);

                                                            }
                                                            else
                                                            {
                                                                // Note: this is probably means something more serious, even path not valid when getting cacheUpdateResult true
                                                                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo($"Invalid path for downloading local svf.", "Sam Example", "04-Aug-2025");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A failed or unfinished download keeps the changes
                                                            // out of the cache, so the next request tries the
                                                            // download again. The exception count selects a
                                                            // warning rather than an info message.
                                                            addToCache = false;
                                                            if (downloadMultithreadedExceptionCount > 0)
                                                            {
                                                                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Error while downloading svf assets", "Alex Sample", "23 Jun 2023");
                                                            }
                                                            else
                                                            {
                                                                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo($"Download in progress.", "Alex Sample", "23 Jun 2023");
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Only a successful, complete result is cached. The journal line names
                            // the model path, model and view plus both version indexes, for
                            // example ReferenceVersion = 5 PreviousVersions = 3.
                            if (addToCache)
                            {
                                dataCache.UpdateChangesBetweenVersionsData(ret);
                                _pageView?.JournalAsyncEvent($"Changes for Cloud Model View = {jsCM.ModelPath}/{jsCM.ModelName}/{jsCM.ModelViewName} ReferenceVersion = {versionRef.VersionIndex.ToString()} PreviousVersions = {versionPrev.VersionIndex.ToString()}");
                            }
                        }
                    }
                }
            }

            // Runs on every return that reaches this point, including cache hits, where the
            // indicator was never shown.
            _pageView?.ShowLoading(false);
            // ret may be null, for example without a cache manager, without a cache entry or when
            // the query failed. It is wrapped either way.
            return new JSModelChangesBetweenVersions(ret);
        }

        /// <summary>
        /// Looks up the stored change details of one external id, using the data source and version
        /// indexes selected in the current document's page context. Returns null when any of these
        /// is missing.
        /// </summary>
        internal ElementChanges GetDetailedChangesInfo(string externalId)
        {
            ElementChanges elementChanges = null;
            if (CacheDataManager != null)
            {
                Document currentDoc = CacheDataManager.CurrentDoc;
                ChangesReviewDataCache dataCacheCurrentDoc = CacheDataManager.GetDocData(currentDoc);
                if (dataCacheCurrentDoc != null)
                {
                    ChangesContext pageCtx = _contexts.GetPageContext(currentDoc);
                    if (pageCtx != null)
                    {
                        elementChanges = dataCacheCurrentDoc.GetChangesDetails(pageCtx.SelectedModelVersions.DataSource, pageCtx.SelectedModelVersions.PreviousVersion.VersionIndex, pageCtx.SelectedModelVersions.ReferenceVersion.VersionIndex, externalId);
                    }
                }
            }

            return elementChanges;
        }

        /// <summary>
        /// Reloads the embedded page.
        /// </summary>
        internal void LoadOnlinePage()
        {
            _pageView.RefreshPage();
        }

        /// <summary>
        /// Maps each external data instance of the document to a JSCoordinationModel. Instances of
        /// the same type share one model object, built on first sight and kept in retTypes, so the
        /// version query runs once per type. onlyLoadedCms keeps only loaded types, bOnlyCloudCMs
        /// drops non-cloud links, and filterRevitIds restricts the ids looked at. Returns null for
        /// a null document or when there are no instances; otherwise the dictionary may be empty.
        /// </summary>
        private Dictionary<ElementId, JSCoordinationModel> GetCoordinationModelsData(Autodesk.Revit.DB.Document doc, bool onlyLoadedCms = true, bool bOnlyCloudCMs = true, HashSet<ElementId> filterRevitIds = null)
        {
            Dictionary<ElementId, JSCoordinationModel> retInstances = null;
            if (doc != null)
            {
                IDictionary<ElementId, ExternalDataType> exTypeInstances = Autodesk.Revit.DB.ExternalDataTypeManager.GetExternalDataTypeInstances(doc, BIM360ExternalDataTypeServer.Id);
                if (exTypeInstances != null && exTypeInstances.Count > 0)
                {
                    Dictionary<ElementId, JSCoordinationModel> retTypes = new Dictionary<ElementId, JSCoordinationModel>();
                    retInstances = new Dictionary<ElementId, JSCoordinationModel>();
                    foreach (var exTypeInstance in exTypeInstances)
                    {
                        ElementId pathId = exTypeInstance.Key;
                        // A null filter accepts every instance. A filter accepts only the ids it
                        // contains.
                        if (filterRevitIds == null || filterRevitIds.Contains(pathId))
                        {
                            ExternalDataType dataType = exTypeInstance.Value;
                            if (dataType != null)
                            {
                                IDictionary<string, string> propertiesInformation = dataType.GetPropertiesInformation();
                                string linkType;
                                // An instance without a link type property is skipped entirely.
                                bool status = propertiesInformation.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.LinkType.ToString(), out linkType);
                                if (status)
                                {
                                    Element elementInst = doc.GetElement(pathId);
                                    if (elementInst != null)
                                    {
                                        ElementId elTypeId = elementInst.GetTypeId();
                                        // The status comes from the element's type, so it reflects
                                        // whether the linked type is loaded, not the instance
                                        // itself.
                                        ExternalDataTypeStatus dataStatus = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().GetStatus(doc, elTypeId, dataType);

                                        if (!onlyLoadedCms || dataStatus == ExternalDataTypeStatus.Loaded)
                                        {
                                            JSCoordinationModel? jsCM = null;

                                            // A type already seen reuses its model object. The
                                            // cloud or local decision and the version query below
                                            // run only for the first instance of each type.
                                            if (!retTypes.TryGetValue(elTypeId, out jsCM))
                                            {
                                                if (linkType == LinkType.Cloud.ToString())
                                                {
                                                    // only for cloud we should have this cm id
                                                    string? itemId;
                                                    // A cloud link without an item id cannot be queried,
                                                    // so the instance is dropped and its type is not
                                                    // remembered.
                                                    if (!propertiesInformation.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ItemId.ToString(), out itemId))
                                                        continue;

                                                    string? projectId, projectRegion, modelName, modelViewUrl, modelViewPath, modelViewName, modelMaxVerStr, modelMinVerStr;
                                                    propertiesInformation.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString(), out projectId);
                                                    propertiesInformation.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ProjectRegion.ToString(), out projectRegion);
                                                    propertiesInformation.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ModelName.ToString(), out modelName);
                                                    propertiesInformation.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ModelViewUrl.ToString(), out modelViewUrl);
                                                    propertiesInformation.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ModelViewPath.ToString(), out modelViewPath);
                                                    propertiesInformation.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ModelViewName.ToString(), out modelViewName);
                                                    propertiesInformation.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ModelViewMaxVersion.ToString(), out modelMaxVerStr);
                                                    propertiesInformation.TryGetValue(BIM360ExternalDataTypeServer.LinkProperties.ModelViewMinVersion.ToString(), out modelMinVerStr);

                                                    int modelViewMinVersion, modelViewMaxVersion;
                                                    // A failed parse leaves 0. A missing or non-numeric
                                                    // bound therefore trips the check below.
                                                    int.TryParse(modelMaxVerStr, out modelViewMaxVersion);
                                                    int.TryParse(modelMinVerStr, out modelViewMinVersion);

                                                    // Example: max "7" and min "1" pass. Max "7" with
                                                    // min missing parses min as 0 and skips the
                                                    // instance.
                                                    if (modelViewMaxVersion <= 0 || modelViewMinVersion <= 0)
                                                    {
                                                        continue;
                                                    }

                                                    jsCM = new JSCoordinationModel
                                                    {
                                                        DataSource = dataType.DataSource,
                                                        ProjectId = projectId,
                                                        ProjectRegion = projectRegion,
                                                        ItemId = itemId,
                                                        ModelName = modelName,
                                                        ModelViewUrl = modelViewUrl,
                                                        ModelPath = modelViewPath,
                                                        ModelViewName = modelViewName,
                                                        Versions = new List<JSVersion>()
                                                    };

                                                    List<BIMVersion>? versions = null;
                                                    // The result is kept so an unauthorized, not found
                                                    // or undefined query can be reported through Error,
                                                    // even when versions is null.
                                                    QueryResult result = BIM360ExternalDataTypeServer.GetAllVersionsForCloudCoordinationModel(projectId, itemId, out versions);
                                                    if(versions != null)
                                                    {
                                                        int versCount = versions.Count;
                                                        // Walks the returned list from the end and keeps
                                                        // versions numbered up to the maximum. Example: a
                                                        // list holding 1 to 5 in that order with maximum 4
                                                        // yields Versions 4, 3, 2, 1.
                                                        for(int i = versCount -1; i >=0; i--)
                                                        {
                                                            if (versions[i].VersionNumber <= modelViewMaxVersion)
                                                            {
                                                                DateTime dt = versions[i].CreateTime;
                                                                // Under the MockLBChangesTracking debug mode, UTC
                                                                // creation times are shown as they are instead of
                                                                // being converted to local time.
                                                                bool convertUtc2LocalTime = !Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("MockLBChangesTracking");
                                                                jsCM.Versions.Add(new JSVersion()
                                                                {
                                                                    VersionIndex = versions[i].VersionNumber,
                                                                    VersionLabel = versions[i].DisplayVersion.ToString(),
                                                                    //change view to text date modification
                                                                    Date = GetCustomDateString(dt, new System.Globalization.CultureInfo(_pageView.GetLanguage()), convertUtc2LocalTime)
                                                                });
                                                            }
                                                        }
                                                    }

                                                    // Only these three results set Error. Any other
                                                    // result leaves it unset.
                                                    switch(result) {
                                                        case QueryResult.Unauthorized:
                                                            jsCM.Error = "Unauthorized";
                                                            break;
                                                        case QueryResult.NotFound:
                                                            jsCM.Error = "NotFound";
                                                            break;
                                                        case QueryResult.Undefined:
                                                            jsCM.Error = "Undefined";
                                                            break;
                                                    }
                                                }
                                                else
                                                {
                                                    // With bOnlyCloudCMs true, a non-cloud link gets no
                                                    // model object. Nothing is stored in retTypes
                                                    // either, so later instances of the same type go
                                                    // through this check again.
                                                    if(!bOnlyCloudCMs)
                                                        jsCM = new JSCoordinationModel()
                                                        {
                                                            DataSource = dataType.DataSource,
                                                            IsCloudModel = false
                                                        };
                                                }

                                                if (jsCM != null)
                                                    retTypes[elTypeId] = jsCM;
                                            }

                                            if (jsCM != null)
                                            {
                                                // The shared model object is updated for each
                                                // instance of its type, so the last instance
                                                // processed decides TypeLoaded for all of them.
                                                jsCM.TypeLoaded = dataStatus == ExternalDataTypeStatus.Loaded;
                                                retInstances[pathId] = jsCM;
                                            }
                                        }
                                    }
                                }                                
                            }                            
                        }                        
                    }
                }
            }

            return retInstances;
        }

        /// <summary>
        /// Formats a version date for the page. UTC values are first converted to local time when
        /// asked. The cultures in the list get their own long-date pattern without a weekday. All
        /// others get day, abbreviated month and four-digit year in the given culture.
        /// </summary>
        private static string GetCustomDateString(DateTime date, System.Globalization.CultureInfo culture = null, bool convertUtc2LocalTime = true)
        {
            string retDate = string.Empty;
            DateTime fixedDate = date;
            
            if(date.Kind == DateTimeKind.Utc && convertUtc2LocalTime)
            {
                fixedDate = date.ToLocalTime();
            }

            List<string> displayFullTimestampCultures = new List<string>
            {
                "zh-Hans", "ko", "ja", "zh-Hant"                
            };

            // The tag must match exactly: a neutral "ja" culture matches, while "ja-JP" has the
            // tag "ja-JP" and takes the else branch.
            if (culture != null && displayFullTimestampCultures.Contains(culture.IetfLanguageTag))
            {
                // Picks the first long-date pattern of the culture that contains no weekday
                // ("ddd"). If there is none, it falls back to the standard "D" format.
                retDate = fixedDate.ToString(culture.DateTimeFormat.GetAllDateTimePatterns('D').FirstOrDefault(a => !a.Contains("ddd") && !a.Contains("dddd")) ?? "D");
            }
            else
            {
                retDate = fixedDate.ToString("dd MMM yyyy", culture);
            }

            return retDate;
        }

        /// <summary>
        /// Queries the changes between two versions of a cloud model and builds the result: counts
        /// and id lists per change type, modification types and property diffs for modified
        /// elements, and a tree of changed objects. Changes in the reference version and in the
        /// previous version are placed in separate object hierarchies and then merged. A failed
        /// query is returned as a result with Error set rather than as null. Null is returned for
        /// null input or a null response.
        /// </summary>
        private async Task<ModelChangesBetweenVersions> RequestChangesBetweenVersions(Document doc, JSCoordinationModel cm, JSVersion prevVersion, JSVersion refVersion)
        {
            if (doc == null || cm == null || prevVersion == null || refVersion == null)
            {
                return null;
            }

            ModelChangesBetweenVersions ret = null;
            // The reference version index is passed before the previous one.
            ChangeQueryResponse cqr = await QueryChangesRequestHelper.Query(doc, cm.ProjectId, cm.ItemId, cm.ModelViewName, refVersion.VersionIndex, prevVersion.VersionIndex);
            if (cqr != null)
            {
                if (cqr.ChangesBetweenVersions != null)
                {

                    List<ChangeInfo> changesList = cqr.ChangesBetweenVersions.ElementChanges;
                    // A result is built only when the response carries an element change list.
                    // Otherwise ret stays null until the error handling below.
                    if (changesList != null)
                    {
                        ret = new ModelChangesBetweenVersions()
                        {
                            DataSource = cm.DataSource,
                            ProjectId = cm.ProjectId,
                            ItemId = cm.ItemId,
                            ReferenceVersion = refVersion,
                            PreviousVersion = prevVersion,
                            Changes = new JSChanges()
                            {
                                AddedElements = 0,
                                ModifiedElements = 0,
                                DeletedElements = 0
                            },
                            ChangedElements = new List<JSChangedObjectsHierarchy>(),
                            ModificationTypes = new Dictionary<string, List<string>>(),
                            ChangedProperties = new Dictionary<string, List<PropertyChange>>()
                        };

                        // Added and modified changes live in the reference version and deleted
                        // ones only in the previous version, so each group is resolved against its
                        // own version's object hierarchy. The two mappings take external ids to
                        // numeric viewer ids in each version.
                        List<ChangeInfo> cisRef = new List<ChangeInfo>();
                        List<ChangeInfo> cisPrev = new List<ChangeInfo>();
                        Dictionary<string, ulong> cisRefMapping = new Dictionary<string, ulong>();
                        Dictionary<string, ulong> cisPrevMapping = new Dictionary<string, ulong>();

                        foreach (ChangeInfo ci in changesList)
                        {
                            switch (ci.ChangeType)
                            {
                                // Added elements are counted and listed, and are placed in the
                                // reference-version group.
                                case ChangeTypeEnum.Added:
                                    ret.Changes.AddedElements++;
                                    ret.Changes.AddedObjectIds.Add(ci.ExternalId);
                                    cisRef.Add(ci);
                                    break;

                                case ChangeTypeEnum.Modified:
                                    ret.Changes.ModifiedElements++;
                                    ret.Changes.ModifiedObjectIds.Add(ci.ExternalId);
                                    cisRef.Add(ci);

                                    // Stores the localized modification type names for the
                                    // element. A second change with the same external id replaces
                                    // the first.
                                    ret.ModificationTypes[ci.ExternalId] = GetModificationTypes(ci.ModificationType);

                                    // Modified elements also get their previous-version viewer id,
                                    // so their earlier geometry can be found.
                                    if (ci.PrevLmvId.HasValue)
                                    {
                                        cisPrevMapping[ci.ExternalId] = (ulong)ci.PrevLmvId.Value;
                                    }
                                    List<PropertyChange> propertyChanges = new List<PropertyChange>();
                                    foreach (KeyValuePair<string, ChangeInfo.PropertyOldNewMap> pair in ci.PropertiesChanges)
                                    {
                                        string oldVal = pair.Value.oldValue;
                                        string newVal = pair.Value.newValue;
                                        string category = pair.Value.propCategory;
                                        string name = pair.Value.propName;
                                        
                                        // Example: a change carrying both "__name__" and "Name"
                                        // keeps only the "Name" entry. One carrying only
                                        // "__name__" is relabelled to category and name "Name".
                                        if (pair.Value.propCategory == "__name__")
                                        {
                                            // Name is special case when dealing with element changed name
                                            // __name__ / name has to be deprecated and Name / Name has to be used from now on
                                            if (ci.PropertiesChanges.Any(p => p.Value.propCategory == "Name"))
                                            {
                                                continue;
                                            }

                                            category = "Name";
                                            name = "Name";
                                        }
                                        else if(pair.Value.propCategory != null &&  pair.Value.propCategory.StartsWith("__"))
                                        {
                                            // as for backend contract (changes between versions first iteration) this prop - value pairs are invalid and should be skipped
                                            continue;
                                        }
                                            
                                        // A non-empty display name replaces the raw property name.
                                        // It also applies to the relabelled "Name" entry.
                                        if (!string.IsNullOrEmpty(pair.Value.propDisplayName))
                                        {
                                            name = pair.Value.propDisplayName;
                                        }

                                        // handle when oldValue/newValue has UoM specified, meaning the value is a parseable double number
                                        double val;
                                        // Formatting applies only when a unit is given and both
                                        // old and new values parse as numbers. Values are then
                                        // formatted with that unit and display precision. If
                                        // either value fails to parse, both keep their raw text.
                                        if (!string.IsNullOrEmpty(pair.Value.uom) &&
                                            double.TryParse(pair.Value.oldValue, out val) &&
                                            double.TryParse(pair.Value.newValue, out val))
                                        {
                                            oldVal = Utils.FormatValue(double.Parse(pair.Value.oldValue), new ForgeTypeId(pair.Value.uom), pair.Value.displayPrecision);
                                            newVal = Utils.FormatValue(double.Parse(pair.Value.newValue), new ForgeTypeId(pair.Value.uom), pair.Value.displayPrecision);
                                        }


                                        // The braces after the constructor only group the
                                        // assignments. They are not an object initializer.
                                        PropertyChange propChange = new PropertyChange();
                                        {
                                            propChange.Category = category;
                                            propChange.Name = name;
                                            propChange.OldVal = oldVal;
                                            propChange.NewVal = newVal;
                                        }

                                        propertyChanges.Add(propChange);
                                    }

                                    // The list can be empty when every property entry was skipped.
                                    // The key is still set in that case.
                                    ret.ChangedProperties[ci.ExternalId] = propertyChanges;
                                    break;


                                // Deleted elements exist only in the previous version, so they go
                                // to the previous group and keep their previous viewer id.
                                case ChangeTypeEnum.Deleted:
                                    ret.Changes.DeletedElements++;
                                    ret.Changes.DeletedObjectIds.Add(ci.ExternalId);
                                    cisPrev.Add(ci);

                                    if (ci.PrevLmvId.HasValue)
                                    {
                                        cisPrevMapping[ci.ExternalId] = (ulong)ci.PrevLmvId.Value;
                                    }

                                    break;
                            }

                            // we need to keep track of curr version ids because Modified elements will
                            // retrieve all properties from the curr version
                            if (ci.CurrLmvId.HasValue)
                            {
                                // This runs for every change type, so added and modified elements
                                // both map to their current viewer ids.
                                cisRefMapping[ci.ExternalId] = (ulong)ci.CurrLmvId.Value;
                            }
                        }

                        // The data server receives both id mappings, the previous set tagged with
                        // the previous version label, before the hierarchies are built.
                        BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().CollectChangedObjectsIdsMapping(cm.DataSource, cisRefMapping, prevVersion.VersionLabel, cisPrevMapping);

                        List<Tree<ChangeInfoPresentation>> changedObjectsRef = new List<Tree<ChangeInfoPresentation>>();
                        // The reference hierarchy is fetched only when there are added or modified
                        // changes. Otherwise the list stays empty.
                        if (cisRef.Count > 0)
                        {
                            List<Tree<ModelViewObjectData>>? objectDataTreeNodesHierarchyRef =
                                 await BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().ModelViewObjects.GetObjectHierarchy(cm.ProjectId, cm.ProjectRegion, cm.ItemId, refVersion.VersionLabel, cm.ModelViewName);

                            changedObjectsRef = ChangesPresentationHelper.BuildChangedObjectsHierarchyList(cisRef, objectDataTreeNodesHierarchyRef);
                        }

                        if (cisPrev.Count > 0)
                        {
                            List<Tree<ModelViewObjectData>>? objectDataTreeNodesHierarchyPrev =
                                await BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer().ModelViewObjects.GetObjectHierarchy(cm.ProjectId, cm.ProjectRegion, cm.ItemId, prevVersion.VersionLabel, cm.ModelViewName);

                            List<Tree<ChangeInfoPresentation>> changedObjectsPrev = ChangesPresentationHelper.BuildChangedObjectsHierarchyList(cisPrev, objectDataTreeNodesHierarchyPrev);
                            // The previous-version trees are merged in, and changedObjectsRef is
                            // the list that gets converted below.
                            ChangesPresentationHelper.MergeChangedObjectsTreeLists(changedObjectsRef, changedObjectsPrev);
                        }

                        // Each tree root becomes one top-level entry of the page's changed objects
                        // list.
                        foreach (Tree<ChangeInfoPresentation> changedObjectHierarchy in changedObjectsRef)
                        {
                            JSChangedObjectsHierarchy loadedChanges = BuildChangedObjectHierarchy(changedObjectHierarchy.Root);
                            ret.ChangedElements.Add(loadedChanges);
                        }
                    }
                }
                // Any non-success result gets an Error string. If the change list was missing, a
                // result with zero counts and no element lists is created first, so callers can
                // read the error.
                if (cqr.Result != QueryResult.Success)
                {
                    if (ret == null)
                    {
                        ret = new ModelChangesBetweenVersions()
                        {
                            DataSource = cm.DataSource,
                            ProjectId = cm.ProjectId,
                            ItemId = cm.ItemId,
                            ReferenceVersion = refVersion,
                            PreviousVersion = prevVersion,
                            Changes = new JSChanges()
                            {
                                AddedElements = 0,
                                ModifiedElements = 0,
                                DeletedElements = 0
                            }
                        };
                    }

                    // Each listed result maps to the same name as a string. Unlisted values leave
                    // Error unset.
                    switch (cqr.Result)
                    {
                        case QueryResult.Unauthorized:
                            ret.Error = "Unauthorized";
                            break;
                        case QueryResult.NotFound:
                            ret.Error = "NotFound";
                            break;
                        case QueryResult.Processing:
                            ret.Error = "Processing";
                            break;
                        case QueryResult.InvalidCurrVersion:
                            ret.Error = "InvalidCurrVersion";
                            break;
                        case QueryResult.InvalidPrevVersion:
                            ret.Error = "InvalidPrevVersion";
                            break;
                        case QueryResult.UnsupportedFormat:
                            ret.Error = "UnsupportedFormat";
                            break;
                        case QueryResult.NoInternet:
                            ret.Error = "NoInternet";
                            break;
                        case QueryResult.Undefined:
                            ret.Error = "Undefined";
                            break;
                    }
                }
            }

            // Null only for null input or a null response. Otherwise a result with changes, an
            // error or both.
            return ret;
        }

        /// <summary>
        /// Turns the modification flags into localized names in a fixed order: transform, geometry,
        /// properties. HasModificationTypes looks for these same strings.
        /// </summary>
        private static List<string> GetModificationTypes(ModificationType mt)
        {
            List<string> modifTypes = new List<string>();
            if (mt.HasFlag(ModificationType.Transform))
            {
                modifTypes.Add(Resources.String_ChangeTypeTransform);
            }
            
            if (mt.HasFlag(ModificationType.Geometry))
            {
                modifTypes.Add(Resources.String_ChangeTypeGeometry);
            }

            if (mt.HasFlag(ModificationType.Property))
            {
                modifTypes.Add(Resources.String_ChangeTypeProperties);
            }
            
            return modifTypes;
        }
        
        /// <summary>
        /// Copies one presentation tree node and all of its children into the page's hierarchy type
        /// by recursion. Missing node data gives null ids and an empty name. Objects stays null for
        /// leaves.
        /// </summary>
        private JSChangedObjectsHierarchy BuildChangedObjectHierarchy(TreeNode<ChangeInfoPresentation> cipTree)
        {
            JSChangedObjectsHierarchy loadedChanges = new JSChangedObjectsHierarchy();
            loadedChanges.InternalId = cipTree?.Data?.Change?.OtgId.ToString();
            loadedChanges.ExternalId = cipTree?.Data?.Change?.ExternalId;
            loadedChanges.Name = cipTree?.Data?.ObjectName ?? string.Empty;
            
            ChangeTypeEnum? rawChangeType = cipTree?.Data?.Change?.ChangeType;
            // ChangeType is set only when the node has a change. Nodes with only a name keep the
            // default.
            if (rawChangeType.HasValue) loadedChanges.ChangeType = ChangesPresentationHelper.GetChangeType(rawChangeType.Value);
            
            // cipTree is dereferenced here without the null checks used above.
            foreach (TreeNode<ChangeInfoPresentation> cipChild in cipTree.Children)
            {
                JSChangedObjectsHierarchy childLoadedChanges = BuildChangedObjectHierarchy(cipChild);

                if (loadedChanges.Objects == null) loadedChanges.Objects = new List<JSChangedObjectsHierarchy>();
                loadedChanges.Objects.Add(childLoadedChanges);
            }

            return loadedChanges;
        }

        /// <summary>
        /// Brings the document's temporary highlight in line with the page context and returns
        /// whether anything was reset or redrawn. When nothing is highlightable, all highlights are
        /// cleared. Otherwise the highlight is redone only when the previous one is gone or differs
        /// from the page in data source, versions, filter, selection or previous-graphics mode. The
        /// new highlight context then records what was drawn. While the pane is hidden, any
        /// leftover highlight is cleared.
        /// </summary>
        internal bool UpdateHighlight(Document doc)
        {
            bool hasUpdated = false;

            // jump over it if changes review panel is not visible
            if (ChangesDockablePanesHelper.GetInstance().ChangesReviewPaneIsShown())
            {
                if (doc != null && _contexts != null)
                {
                    ChangesContext hlContext = _contexts.GetHighlightContext(doc);
                    ChangesContext pageContext = _contexts.GetPageContext(doc);

                    // We need to check if anything need to be highlighted - if not we need to reset previously set context
                    if (!IsAnythingToHighlight(doc, pageContext))
                    {
                        if (HighlightHelper.ResetAllTemporaryHighlightOfExternalObjects(doc))
                        {
                            _contexts.RemoveHighlightContext(doc);
                            hasUpdated = true;
                        }
                    }
                    else
                    {
                        HashSet<JSChangedObject> candidateHighlightSelection = new HashSet<JSChangedObject>();

                        // No temporary overrides in the document means the highlight was cleared
                        // from outside, so it must be redrawn even if the contexts agree.
                        bool hasClearedAnyHighlight = !LightboxClientManager.GetInstance().HasAnyTemporaryGraphicsOverrides(doc);
                        bool needsHighlightAgain = false;
                        // Data source and version checks run only when the highlight context is
                        // valid. They read pageContext's changes without their own null check.
                        if (hasClearedAnyHighlight
                            // the highlight context was not setup
                            || !ChangesContext.IsValid(hlContext)
                            // the context for data source has changed
                            || (hlContext.ChangesBetweenVersions.DataSource != pageContext.ChangesBetweenVersions.DataSource
                                || hlContext.ChangesBetweenVersions.ReferenceVersion.VersionIndex != pageContext.ChangesBetweenVersions.ReferenceVersion.VersionIndex
                                || hlContext.ChangesBetweenVersions.PreviousVersion.VersionIndex != pageContext.ChangesBetweenVersions.PreviousVersion.VersionIndex))
                        {
                            needsHighlightAgain = true;
                        }
                        else if (hlContext != null && hlContext.ChangesFilter != null && pageContext.ChangesFilter != null)
                        {
                            // Example: the user hides deleted changes, so the page filter has
                            // Deleted true and the highlight context has false, which forces a
                            // redraw.
                            bool addedChanged = hlContext.ChangesFilter.Added != pageContext.ChangesFilter.Added;
                            bool modifChanged = hlContext.ChangesFilter.Modified != pageContext.ChangesFilter.Modified;
                            bool deletedChanged = hlContext.ChangesFilter.Deleted != pageContext.ChangesFilter.Deleted;

                            // the visibility of one of the change types (Added/Modified/Deleted) has been changed by the user
                            if (addedChanged || modifChanged || deletedChanged)
                            {
                                needsHighlightAgain = true;
                            }

                            // SequenceEqual compares the two hash sets in their enumeration order.
                            // A selection holding the same objects in a different internal order
                            // also counts as different.
                            if (!string.IsNullOrEmpty(pageContext.SelectedItemId) && pageContext.SelectedObjects != null && pageContext.SelectedObjects.Any())
                            {
                                // current selection is different than context selection
                                if (pageContext.SelectedItemId != hlContext.SelectedItemId ||
                                    !hlContext.SelectedObjects.SequenceEqual(pageContext.SelectedObjects))
                                {
                                    // The selection is passed to the highlighter only in these two
                                    // branches. Every other redraw uses an empty selection.
                                    candidateHighlightSelection = pageContext.SelectedObjects;
                                    needsHighlightAgain = true;
                                }
                                else if (hlContext.ShowPreviousGraphics != pageContext.ShowPreviousGraphics)
                                {
                                    candidateHighlightSelection = pageContext.SelectedObjects;
                                    needsHighlightAgain = true;
                                }
                            }
                            else if (!string.IsNullOrEmpty(hlContext.SelectedItemId) && hlContext.SelectedObjects != null && hlContext.SelectedObjects.Any())
                            {
                                // if hlContext has a selection, and current page has none - current selection has changed
                                needsHighlightAgain = true;
                            }
                        }

                        if (needsHighlightAgain)
                        {
                            // Clears the old highlight before drawing the new one, so entries from
                            // the previous state do not remain.
                            if (HighlightHelper.ResetAllTemporaryHighlightOfExternalObjects(doc))
                            {
                                hasUpdated = true;                                
                            }

                            // Takes the first external data type whose data source equals the
                            // page's. If none matches, nothing is drawn, although the reset above
                            // may already have cleared the old highlight.
                            IDictionary<ElementId, ExternalDataType> exTypeInstances = Autodesk.Revit.DB.ExternalDataTypeManager.GetExternalDataTypes(doc, BIM360ExternalDataTypeServer.Id);
                            ExternalDataType dataType = null;
                            foreach (var kvp in exTypeInstances)
                            {
                                if (kvp.Value.DataSource.Equals(pageContext.ChangesBetweenVersions.DataSource))
                                {
                                    dataType = kvp.Value;
                                    break;
                                }
                            }

                            if (dataType != null)
                            {
                                // using Changes data, populate the ids for: Added, Modified, Deleted
                                ModelChangesBetweenVersions dataChanges = null;

                                if (CacheDataManager != null)
                                {
                                    ChangesReviewDataCache dataCacheDoc = CacheDataManager.GetDocData(doc);

                                    if (dataCacheDoc != null)
                                    {
                                        dataChanges = dataCacheDoc.GetModelChangesBetweenVersions(pageContext.ChangesBetweenVersions.DataSource, pageContext.ChangesBetweenVersions.PreviousVersion, pageContext.ChangesBetweenVersions.ReferenceVersion);

                                        if (dataChanges != null && dataChanges.Changes != null)
                                        {
                                            // A true filter flag hides that change type, so its
                                            // set stays empty. Example: Added true and Modified
                                            // and Deleted false highlights only modified and
                                            // deleted objects.
                                            HashSet<string> addedIds = new HashSet<string>();
                                            HashSet<string> modifiedIds = new HashSet<string>();
                                            HashSet<string> deletedIds = new HashSet<string>();

                                            // ChangesFilter determines which changes to highlight (the ones not filtered-out)
                                            if (!pageContext.ChangesFilter.Added && dataChanges.Changes.AddedObjectIds != null)
                                            {
                                                addedIds = dataChanges.Changes.AddedObjectIds.ToHashSet();
                                            }

                                            if (!pageContext.ChangesFilter.Modified && dataChanges.Changes.ModifiedObjectIds != null)
                                            {
                                                modifiedIds = dataChanges.Changes.ModifiedObjectIds.ToHashSet();
                                            }

                                            if (!pageContext.ChangesFilter.Deleted && dataChanges.Changes.DeletedObjectIds != null)
                                            {
                                                deletedIds = dataChanges.Changes.DeletedObjectIds.ToHashSet();
                                            }

                                            // Draws the changes for the chosen ids, including
                                            // previous-version geometry under the previous label
                                            // when the page asks for it. Returns per-instance
                                            // highlight data for the context.
                                            HashSet < HighlightHelper.ExternalDataInstanceObjectsHighlightData > highlightedRevitElements = HighlightHelper.HighlightExternalChangedObjects(doc, dataType, addedIds, modifiedIds, deletedIds, candidateHighlightSelection, pageContext.ChangesBetweenVersions.PreviousVersion.VersionLabel, pageContext.ShowPreviousGraphics);

                                            // The new context records exactly what was drawn. The
                                            // comparisons above use it on the next call.
                                            ChangesContext newHlContext = new ChangesContext()
                                            {
                                                ChangesBetweenVersions = new JSModelChangesBetweenVersions(dataChanges),
                                                ChangesFilter = pageContext.ChangesFilter
                                            };

                                            if (pageContext.SelectedObjects != null)
                                            {
                                                newHlContext.SelectedItemId = pageContext.SelectedItemId;
                                                // A new set is stored, so later edits to the page's
                                                // selection set do not change the recorded highlight
                                                // selection.
                                                newHlContext.SelectedObjects = new HashSet<JSChangedObject>(pageContext.SelectedObjects);                                                
                                            }

                                            newHlContext.ShowPreviousGraphics = pageContext.ShowPreviousGraphics;
                                            
                                            newHlContext.SetHighlightedElementsData(highlightedRevitElements);

                                            _contexts.SetHighlightContext(doc, newHlContext);
                                            hasUpdated = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }                
            } 
            else if(HighlightHelper.ResetAllTemporaryHighlightOfExternalObjects(doc))
            {
                // The pane is hidden: any leftover highlight is cleared, and the result reports
                // whether there was one.
                hasUpdated = true;
            }

            return hasUpdated;
        }

        /// <summary>
        /// Stores the newly chosen versions for the document, then raises an empty selection event,
        /// because a selection made under the old versions no longer applies.
        /// </summary>
        internal void SetModelVersionsContext(Document currentDoc, JSModelVersions modelVersions)
        {
            if (_contexts != null)
            {
                _contexts.SetModelVersionsPageContext(currentDoc, modelVersions);
            }

            SelectedObjectsContextChangedEventArgs eArgs = new SelectedObjectsContextChangedEventArgs(string.Empty,false, new HashSet<JSChangedObject>(), new JSModelVersions());
            OnSelectedObjectsContextChanged(eArgs);
        }        

        /// <summary>
        /// Stores a new change filter in the page context and journals it as visibility. A true
        /// flag hides a type, so Added true is journaled as "Added = False". A null filter or
        /// missing context changes nothing.
        /// </summary>
        internal void SetChangesFilterContext(Document currentDoc, ChangesContext.Filter filter)
        {
            if(_contexts != null && filter != null)
            {
                ChangesContext context = _contexts.GetPageContext(currentDoc);
                if(context != null )
                {
                    context.ChangesFilter = filter;
                    _contexts.SetPageContext(currentDoc, context);
                    string journal = "Changes Visibility" + $" :Added = {(!filter.Added).ToString()}" +
                        $"; Modified = {(!filter.Modified).ToString()}" +
                        $"; Deleted = {(!filter.Deleted).ToString()}";
                    _pageView?.JournalAsyncEvent(journal);
                }
            }
        }
        /// <summary>
        /// Accepts a selection only when it is non-empty and made under the same data source and
        /// version indexes as the page context. A stale selection sent for other versions is
        /// ignored silently, and no event is raised for it.
        /// </summary>
        internal void SetSelectedObjectsContext(Document currentDoc, string selectedItemId, bool isLeafItem, HashSet<JSChangedObject> selectedObjects, JSModelVersions modelContext)
        {
            if(_contexts != null && selectedObjects != null && selectedObjects.Any() && modelContext != null)
            {
                ChangesContext context = _contexts.GetPageContext(currentDoc);
                if (context != null && context.ChangesBetweenVersions != null &&
                    context.ChangesBetweenVersions.DataSource.Equals(modelContext.DataSource) &&
                    context.ChangesBetweenVersions.ReferenceVersion != null && modelContext.ReferenceVersion != null &&
                    context.ChangesBetweenVersions.PreviousVersion != null && modelContext.PreviousVersion != null &&
                    context.ChangesBetweenVersions.ReferenceVersion.VersionIndex == modelContext.ReferenceVersion.VersionIndex &&
                    context.ChangesBetweenVersions.PreviousVersion.VersionIndex == modelContext.PreviousVersion.VersionIndex)
                {
                    // The selected objects are copied into a new set before storing. The event
                    // below still carries the caller's set.
                    context.SelectedItemId = selectedItemId;
                    context.SelectedObjects = new HashSet<JSChangedObject>(selectedObjects);
                    _contexts.SetPageContext(currentDoc, context);
                    string journal = "Selected Changes Tree Item Id" + $" : {selectedItemId}";
                    _pageView?.JournalAsyncEvent(journal);

                    SelectedObjectsContextChangedEventArgs eArgs = new SelectedObjectsContextChangedEventArgs(selectedItemId, isLeafItem, selectedObjects, modelContext);
                    OnSelectedObjectsContextChanged(eArgs);
                }
            }
        }

        /// <summary>
        /// Forwards an instrumentation waypoint to the view. Without a view it does nothing.
        /// </summary>
        internal void Instrument(string waypoint, Dictionary<string, string> attributes)
        {
            _pageView?.Instrument(waypoint, attributes);
        }

        /// <summary>
        /// Answers whether the page context has any change type that is both present and not
        /// filtered out. It returns false for an invalid context, missing cached changes or all
        /// zero counts. Without a filter it returns true whenever any count is positive.
        /// </summary>
        private bool IsAnythingToHighlight(Document currentDoc, ChangesContext context)
        {
            if (!ChangesContext.IsValid(context))
            {
                // No highlight context due to invalid parameter
                return false;
            }

            // If for context (version container) we don't have any changed objects then nothing to highlight and we don't have data to perform any changes
            JSChanges dataChanges = null;
            if (CacheDataManager != null)
            {
                ChangesReviewDataCache dataCacheDoc = CacheDataManager.GetDocData(currentDoc);
                if (dataCacheDoc != null)
                {
                    ModelChangesBetweenVersions data = dataCacheDoc.GetModelChangesBetweenVersions(context.ChangesBetweenVersions.DataSource, context.ChangesBetweenVersions.PreviousVersion, context.ChangesBetweenVersions.ReferenceVersion);
                    dataChanges = data == null ? null : data.Changes;

                }
            }

            if (dataChanges == null)
            {
                return false;
            }

            if (dataChanges.AddedElements <= 0 && dataChanges.ModifiedElements <= 0 && dataChanges.DeletedElements <= 0)
            {
                return false;
            }

            ChangesContext.Filter f = context.ChangesFilter;
            if (f != null)
            {
                // Example: counts added 3, modified 0, deleted 2, with Added hidden and Deleted
                // hidden. a is false because Added is hidden, m is false because there are no
                // modified elements, d is false because Deleted is hidden, so the result is false.
                bool a = !f.Added && dataChanges.AddedElements > 0;
                bool m = !f.Modified && dataChanges.ModifiedElements > 0;
                bool d = !f.Deleted && dataChanges.DeletedElements > 0;
                if (a || m || d)
                {
                    return true;
                }

                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Returns the last applied highlight context, or null when there is no context store.
        /// </summary>
        internal ChangesContext GetHighlightContext(Document doc)
        {
            if (_contexts != null)
            {
                return _contexts.GetHighlightContext(doc);
            }

            return null;
        }
        
        /// <summary>
        /// Zooms to one changed object of the current document when its model context matches the
        /// page's versions. Deleted objects are located in the previous version by label and other
        /// objects in the current one. The zoom targets the first external data type with the
        /// matching data source. When the object is not visible under the current overrides, the
        /// cube shown for the zoom is hidden afterwards.
        /// </summary>
        internal void ShowObject(JSChangedObject changedObject, JSModelVersions modelContext)
        {
            if (changedObject == null || modelContext == null)
            {
                return;
            }

            Document currentDoc = CacheDataManager?.CurrentDoc;
            if (currentDoc != null)
            {
                ChangesContext context = _contexts.GetPageContext(currentDoc);
                if (context != null && context.HasSameModelVersions(modelContext))
                {
                    string externalId = changedObject.ExternalId;
                    HashSet<string> externalIds = null;
                    HashSet<string> extIdsPrev = null;
                    string versPrevLabel = null;

                    // The change type is compared as the exact lowercase string "deleted". Other
                    // values, including other casings, take the current-version path.
                    if (changedObject.ChangeType.Equals("deleted"))
                    {
                        extIdsPrev = new HashSet<string>() { externalId };
                        versPrevLabel = modelContext.PreviousVersion.VersionLabel;
                    }
                    else
                    {
                        externalIds = new HashSet<string>() { externalId };
                    }

                    BIM360ExternalDataTypeServer dataServer = BIM360ExternalDataTypeServer.GetBIM360ExternalDataTypeServer();
                    if (dataServer != null)
                    {
                        // Exactly one of the two id sets is non-null. An empty or missing outline
                        // stops here, without a zoom.
                        Outline outline = dataServer.GetOutlineForSubelements(modelContext.DataSource, externalIds, extIdsPrev, versPrevLabel);
                        if (outline != null && !outline.IsEmpty)
                        {
                            ExternalDataType exTypeSelectedInstance = null;
                            ElementId linkPathId = ElementId.InvalidElementId;
                            IDictionary<ElementId, ExternalDataType> exTypeInstances = Autodesk.Revit.DB.ExternalDataTypeManager.GetExternalDataTypes(currentDoc, BIM360ExternalDataTypeServer.Id);
                            foreach (var kvp in exTypeInstances)
                            {
                                if (kvp.Value.DataSource.Equals(modelContext.DataSource))
                                {
                                    linkPathId = kvp.Key;
                                    exTypeSelectedInstance = kvp.Value;
                                    break;
                                }
                            }

                            if (exTypeSelectedInstance != null)
                            {
                                // make sure the element is visible before cm
                                bool isVisible = dataServer.IsElementVisibleAccordingToGraphicsOverrides(currentDoc, currentDoc?.ActiveView, exTypeSelectedInstance, linkPathId, versPrevLabel, externalId);
                                bool hideCubeAfterZoom = !isVisible;
                                LightboxUIApplication.ZoomInCMOutline(currentDoc, exTypeSelectedInstance, outline, hideCubeAfterZoom);
                            }
                        }
                    }                    
                }
            }            
        }

        /// <summary>
        /// Turns previous-version display on only when requested for the single selected object
        /// with this external id. Any other call turns it off, for example when two objects are
        /// selected or the id differs. An empty id returns without changing anything.
        /// </summary>
        internal void SetShowInVersion(string elementId, bool showInPreviousVersion)
        {
            if (string.IsNullOrEmpty(elementId)) return;

            if (CacheDataManager != null)
            {
                ChangesContext context = _contexts.GetPageContext(CacheDataManager.CurrentDoc);

                if (context != null)
                {
                    bool newShowPreviousGraphicsState = false;

                    if (showInPreviousVersion && context.SelectedObjects.Count == 1)
                    {
                        JSChangedObject selectedObject = context.SelectedObjects.First();
                        if (selectedObject != null && !string.IsNullOrEmpty(selectedObject.ExternalId)
                            && elementId.Equals(selectedObject.ExternalId))
                        {
                            newShowPreviousGraphicsState = true;
                        }
                    }

                    UpdateShowPreviousGraphics(context, newShowPreviousGraphicsState);
                }
            }
        }

        /// <summary>
        /// Turns previous-version display off for the current document's page context. A null
        /// context is ignored.
        /// </summary>
        internal void ResetShowInPreviousVersion()
        {
            if (CacheDataManager != null)
            {
                ChangesContext context = _contexts.GetPageContext(CacheDataManager.CurrentDoc);
                UpdateShowPreviousGraphics(context, false);
            }
        }

        /// <summary>
        /// Changes and journals the flag only when it differs, so repeated calls with the same
        /// value leave no journal lines. UpdateHighlight applies the display change later by
        /// comparing against the highlight context.
        /// </summary>
        internal void UpdateShowPreviousGraphics(ChangesContext context, bool showPrevious)
        {
            if (context != null)
            {
                if (context.ShowPreviousGraphics != showPrevious)
                {
                    context.ShowPreviousGraphics = showPrevious;
                    _pageView?.JournalAsyncEvent($"Show element in previous version: {context.ShowPreviousGraphics}");
                }
            }
        }

        /// <summary>
        /// Reports which localized modification names are stored for the element. All three outputs
        /// stay false when no details exist.
        /// </summary>
        internal void HasModificationTypes(string externalId, out bool transformation, out bool shape, out bool properties)
        {
            shape = false;
            properties = false;
            transformation = false;

            ElementChanges currentElChanges = GetDetailedChangesInfo(externalId);

            if (currentElChanges != null)
            {
                if (currentElChanges.ModificationTypes.Contains(Resources.String_ChangeTypeTransform))
                {
                    transformation = true;
                }
                if (currentElChanges.ModificationTypes.Contains(Resources.String_ChangeTypeGeometry))
                {
                    shape = true;
                }
                if (currentElChanges.ModificationTypes.Contains(Resources.String_ChangeTypeProperties))
                {
                    properties = true;
                }
            }
        }

        /// <summary>
        /// Returns the page context of the current document, or null when there is no current
        /// document.
        /// </summary>
        internal ChangesContext GetPageContext()
        {
            ChangesContext ret = null;
            if (CacheDataManager.CurrentDoc != null)
            {
                ret = _contexts.GetPageContext(CacheDataManager.CurrentDoc);
            }
            return ret;
        }

        /// <summary>
        /// Read-only access to the cache manager created with the controller. The null checks on it
        /// throughout guard every use.
        /// </summary>
        public ChangesReviewCacheDataManager CacheDataManager { get => _cacheDataManager; }

        /// <summary>
        /// Per-document coordination model data and cached changes. It also tracks which document
        /// is current.
        /// </summary>
        ChangesReviewCacheDataManager _cacheDataManager = new ChangesReviewCacheDataManager();
        /// <summary>
        /// The page this controller drives. Set in the constructor. Most calls on it are
        /// null-conditional.
        /// </summary>
        ChangesReviewPanePage? _pageView;
        /// <summary>
        /// Page and highlight contexts per document. The page contexts hold what the user chose,
        /// and the highlight contexts hold what was last drawn.
        /// </summary>
        ChangeReviewContexts _contexts = new ChangeReviewContexts();
        /// <summary>
        /// Downloads SVF assets for previous versions into the numbered session folders.
        /// </summary>
        DerivativesMultithreadedDownloadManager _dm = new DerivativesMultithreadedDownloadManager();
    }
}
