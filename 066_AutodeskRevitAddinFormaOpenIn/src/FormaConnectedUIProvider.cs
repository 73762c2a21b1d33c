/*
 * Keeps session caches of scenario data from the scenario service and of downloaded representation
 * content, and drives the connected dockable panel. FormaConnectedUIProvider maps each cloud model
 * URN to its active scenario binding, keeps fetched Scenario objects under a project-plus-file-URN
 * key, and holds one DocumentRepresentationsCache per open Document. Setting a changed active
 * scenario drops the outgoing scenario from the fetched-scenario cache and then runs registered
 * callbacks; clearing the binding only drops it. Registering a scenario model's representations
 * downloads their content synchronously, and that content is then looked up by absolute URL until
 * it is removed per model or per document.
 */
#nullable enable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading.Tasks;
using AddInJournalClient;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.ScenarioClient;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;


namespace Autodesk.Revit.Addin.FormaOpenIn
{
    /// <summary>
    /// Holds two independent maps for one document: downloaded content keyed by URL, and the
    /// representation list of each scenario model keyed by model id. The provider fills the model
    /// list first and then each URL, and on removal walks the cached list to drop the URL entries
    /// before dropping the model entry itself.
    /// </summary>
    internal class DocumentRepresentationsCache
    {
        /// <summary>
        /// Keyed by the exact URL string; only valid HTTP URLs are stored or looked up, so a
        /// relative location never reaches this map.
        /// </summary>
        private readonly ConcurrentDictionary<string, RepresentationContent> m_cachedRepresentationContentMap = new ConcurrentDictionary<string, RepresentationContent>();

        /// <summary>
        /// Holds copies of the representation lists; a second set-up for the same model id replaces
        /// the earlier list.
        /// </summary>
        private readonly ConcurrentDictionary<string, IList<ScenarioRepresentation>> m_cachedModelRepresentationsMap =
            new ConcurrentDictionary<string, IList<ScenarioRepresentation>>();

        /// <summary>
        /// Static, so one client is shared by all documents and instances; a download that runs
        /// longer than one minute is cancelled and ends in the catch of
        /// SetUpCacheForRepresentation.
        /// </summary>
        private static readonly HttpClient s_httpClient = new HttpClient { Timeout = TimeSpan.FromMinutes(1) };

        /// <summary>
        /// Downloads the content at a URL once and stores it. Invalid URLs and URLs already cached
        /// are skipped, and a failed or empty download leaves no entry, so a later call tries
        /// again. The caller's thread is blocked until the download finishes.
        /// </summary>
        public void SetUpCacheForRepresentation(string representationUrl, RepresentationContentType type)
        {
            if (!Util.IsValidHttpUrl(representationUrl))
            {
                return;
            }

            if (GetCachedRepresentationContent(representationUrl) != null)
            {
                return;
            }

            RepresentationContent? cachedContent = null;
            try
            {
                // Task.Run starts the async download on the thread pool before blocking on it, so
                // its awaits do not depend on the calling thread's synchronization context.
                cachedContent = Task.Run(() => DownloadRepresentationAsync(representationUrl, type)).GetAwaiter().GetResult();
                // Null means the server sent an empty body; nothing is cached, so the URL stays
                // open for another attempt.
                if (cachedContent == null)
                {
                    return;
                }

                // With this debug mode on, each payload is also written to a new uniquely named
                // file in the temp folder, .glb for bytes and .json for text. A failure while
                // writing is caught below, and the content is then not cached either.
                var preserveOrderedContextualData = Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("PreserveOrderedContexualData");
                if (preserveOrderedContextualData)
                {
                    var tempRootFolder = System.IO.Path.GetTempPath();
                    if (!System.IO.Directory.Exists(tempRootFolder))
                    {
                        System.IO.Directory.CreateDirectory(tempRootFolder);
                    }

                    var filePath = System.IO.Path.Combine(tempRootFolder, type == RepresentationContentType.eBytes ? $"{Guid.NewGuid()}.glb" : $"{Guid.NewGuid()}.json");
                    cachedContent.WriteToFile(filePath);
                }
            }
            catch (Exception ex)
            {
                // Reached by a failed request, a non-success status, a timeout or a failed file
                // write; the warning is posted and the URL gets no entry.
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Failed to download representation: '{representationUrl}': {ex.Message}", "Alex Morgan", "03/27/2026");
                return;
            }

            // Plain indexer assignment: if another thread cached the same URL in the meantime,
            // this result replaces it.
            m_cachedRepresentationContentMap[representationUrl] = cachedContent;
        }

        /// <summary>
        /// Sends a GET with a bearer token, throws on a non-success status, and reads the body as
        /// bytes or as text according to type; an empty body yields null instead of empty content.
        /// </summary>
        private static async Task<RepresentationContent?> DownloadRepresentationAsync(string representationUrl, RepresentationContentType type)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, representationUrl);
            // The token is read on every request, so each download carries whatever token the
            // session holds at that moment.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AdWebServicesBase.GetInstance().GetOAuth2AccessToken());

            var response = await s_httpClient.SendAsync(request).ConfigureAwait(false);
            // Throws HttpRequestException for a non-success status; the caller treats that as a
            // failed download.
            response.EnsureSuccessStatusCode();

            if (type == RepresentationContentType.eBytes)
            {
                var content = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                // A null or zero-length byte array is reported and mapped to null, so no empty
                // entry is cached.
                if (content == null || content.Length == 0)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Empty bytes content downloaded for representation: '{representationUrl}' !", "Jordan Blake", "05/09/2026");
                    return null;
                }
                return new RepresentationContent(content);
            }
            else
            {
                var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // Same rule for text: a null or empty string is reported and returns null.
                if (string.IsNullOrEmpty(content))
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Empty string content downloaded for representation: '{representationUrl}' !", "Jordan Blake", "05/09/2026");
                    return null;
                }
                return new RepresentationContent(content);
            }
        }

        /// <summary>
        /// Returns null both for an invalid URL and for a miss, so a caller cannot tell the two
        /// apart.
        /// </summary>
        public RepresentationContent? GetCachedRepresentationContent(string representationUrl)
        {
            if (!Util.IsValidHttpUrl(representationUrl))
            {
                return null;
            }
            if (m_cachedRepresentationContentMap.TryGetValue(representationUrl, out var content))
            {
                return content;
            }
            return null;
        }

        /// <summary>
        /// Removing a URL that was never cached does nothing.
        /// </summary>
        public void RemoveCacheForRepresentation(string representationUrl)
        {
            if (!Util.IsValidHttpUrl(representationUrl))
            {
                return;
            }
            m_cachedRepresentationContentMap.TryRemove(representationUrl, out _);
        }

        public void SetUpScenarioModelRepresentations(
            string scenarioModelId,
            IList<ScenarioRepresentation> representations)
        {
            // An empty id or empty list is ignored, so an existing entry for the id is kept, not
            // cleared.
            if (string.IsNullOrEmpty(scenarioModelId) || representations == null || representations.Count == 0)
            {
                return;
            }
            // The list is copied, so later changes to the caller's list do not change the cache.
            m_cachedModelRepresentationsMap[scenarioModelId] = new List<ScenarioRepresentation>(representations);
        }

        public IList<ScenarioRepresentation>? GetCachedScenarioModelRepresentations(string scenarioModelId)
        {
            if (string.IsNullOrEmpty(scenarioModelId))
            {
                return null;
            }
            if (m_cachedModelRepresentationsMap.TryGetValue(scenarioModelId, out var cachedRepresentations))
            {
                return cachedRepresentations;
            }
            return null;
        }

        /// <summary>
        /// Scans every model's list in this document and keeps the representations whose type, as
        /// given by Utilities.GetScenarioModelType, matches. The result is a new list and is empty
        /// when nothing matches. ConcurrentDictionary.Values returns a snapshot, so set-ups running
        /// at the same time do not break the loop.
        /// </summary>
        public IList<ScenarioRepresentation> GetAllCachedRepresentationsByModelType(SupportedDataType scenarioModelType)
        {
            var results = new List<ScenarioRepresentation>();
            foreach (var representations in m_cachedModelRepresentationsMap.Values)
            {
                foreach (var representation in representations)
                {
                    if (Utilities.GetScenarioModelType(representation) == scenarioModelType)
                    {
                        results.Add(representation);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Drops only the model's list; the provider removes the related URL content first, because
        /// that walk needs this list.
        /// </summary>
        public void RemoveCacheForScenarioModelRepresentations(string scenarioModelId)
        {
            if (string.IsNullOrEmpty(scenarioModelId))
            {
                return;
            }
            m_cachedModelRepresentationsMap.TryRemove(scenarioModelId, out _);
        }
    }

    /// <summary>
    /// Implements IFormaConnectedUIProvider: panel control, scenario queries against the scenario
    /// service, the active scenario binding per cloud model, and per-document representation
    /// caches.
    /// </summary>
    public class FormaConnectedUIProvider : IFormaConnectedUIProvider
    {
        /// <summary>
        /// Active scenario binding per cloud model URN; this is the only state GetActiveScenario
        /// reads.
        /// </summary>
        private readonly ConcurrentDictionary<string, ScenarioBasicInfo> m_cachedScenarioInfoMap = new ConcurrentDictionary<string, ScenarioBasicInfo>();

        /// <summary>
        /// Fetched scenarios under MakeScenarioCacheKey; filled only by GetScenario, read by
        /// TryGetCachedScenario, and trimmed when a binding changes or is cleared.
        /// </summary>
        private readonly ConcurrentDictionary<string, Scenario> m_cachedScenarioMap = new ConcurrentDictionary<string, Scenario>();

        /// <summary>
        /// One representation cache per open Document, created on first set-up and dropped as a
        /// whole by ClearCachedRepresentationContents.
        /// </summary>
        private readonly ConcurrentDictionary<Document, DocumentRepresentationsCache> m_representationCacheMap = new ConcurrentDictionary<Document, DocumentRepresentationsCache>();

        /// <summary>
        /// Callbacks run in registration order each time SetActiveScenario stores a changed
        /// binding; registration rejects duplicates.
        /// </summary>
        private readonly List<IActiveScenarioChangedCallback> m_scenarioChangedCallbacks = new List<IActiveScenarioChangedCallback>();

        public void ToggleFormaConnectedPanel()
        {
            Util.TogglePanel(Application.GetRegisteredPanelId(PanelRegistration.PanelType.FormaConnected), true);
        }

        public void ShowFormaConnectedPanel()
        {
            Autodesk.Revit.UI.DockablePaneId panelId = Application.GetRegisteredPanelId(PanelRegistration.PanelType.FormaConnected);
            // A missing pane makes this call do nothing.
            DockablePane? panel = Application.UIApp.GetDockablePane(panelId);
            if (panel == null)
                return;
            // Always show the dockable panel even if it is already visible, so that the panel will be switched to foreground.
            panel.Show();
        }

        public void UpdateFormaConnectedPanelUrl()
        {
            Application.UpdatePanelUrl(PanelRegistration.PanelType.FormaConnected);
        }

        /// <summary>
        /// Gives the region of the active document's cloud model path, or an empty string when
        /// there is no usable active document, the model is not in the cloud or it has no cloud
        /// path. Each scenario client call below passes this region.
        /// </summary>
        private string GetActiveDocumentRegion()
        {
            Document? document = null;
            try
            {
                document = Application.UIApp?.ActiveUIDocument?.Document;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException) // When document had been closed
            {
                document = null;
            }
            if (document == null || !document.IsModelInCloud)
            {
                return string.Empty;
            }

            var modelPath = document.GetCloudModelPath();
            if (modelPath != null)
            {
                return modelPath.Region;
            }
            return string.Empty;
        }

        /// <summary>
        /// Takes the staging or production default from the web-services session, and a value for
        /// this key in the cloud config replaces it.
        /// </summary>
        private string GetScenarioApiEndpoint()
        {
            var useStaging = AdWebServicesBase.GetInstance().IsUsingStagingServer();
            var defaultEndpoint = useStaging ? "https://developer-stg.api.autodesk.com/scenario-service/v1" : "https://developer.api.autodesk.com/scenario-service/v1";
            // Check if the scenario client base path has been overridden in cloud config
            return Util.GetEndpointFromCloudConfig("scenarioClientApiScenario", defaultEndpoint);
        }

        public string GetFormaBaseHost()
        {
            var useStaging = AdWebServicesBase.GetInstance().IsUsingStagingServer();
            var defaultHost = useStaging ? "https://forma.stg.usa.autodesk.com" : "https://app.autodeskforma.com";
            var scenariosUrl = Util.GetEndpointFromCloudConfig("manageScenarios", defaultHost);
            if (string.IsNullOrEmpty(scenariosUrl))
            {  
                return defaultHost;
            }

            try
            {
                // new Uri throws for a relative or malformed value, and the catch below then
                // returns the default host.
                var uri = new Uri(scenariosUrl);
                return $"{uri.Scheme}://{uri.Host}";
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Failed to parse endpoint URI '{scenariosUrl}': {ex.Message}. Using fallback: {defaultHost}", "Casey Reed", "01/30/2026");
                return defaultHost;
            }
        }

        /// <summary>
        /// Returns null without a request when the client is disabled. Otherwise it fetches the
        /// scenario for this project and scenario file URN and copies the service schema into
        /// Scenario, ScenarioModel, ScenarioRepresentation and tile objects. The result is cached
        /// under project|urn, replacing any earlier copy. Returns null when the call yields no
        /// result.
        /// </summary>
        public Scenario GetScenario(string projectId, string scenarioFileUrn)
        {
            if (Utilities.IsFormaConnectedClientDisabled(Application.UIApp?.Application))
                return null;

            var scenarioApiEndpoint = GetScenarioApiEndpoint();
            var region = GetActiveDocumentRegion();
            var result = ScenarioClientProvider.GetScenario(scenarioApiEndpoint, region, projectId, scenarioFileUrn);
            var scenarioSchema = result?.Result;
            if (scenarioSchema != null)
            {
                // FileUrn comes from the argument rather than the response, so the cache key and
                // the stored scenario agree.
                var scenario = new Scenario()
                {
                    Name = scenarioSchema.Scenario?.Name,
                    Revision = scenarioSchema.Scenario?.Revision,
                    Id = scenarioSchema.Scenario?.Id,
                    FileUrn = scenarioFileUrn,
                    Models = new List<ScenarioModel>()
                };

                foreach (var model in scenarioSchema.Models)
                {
                    var scenarioModel = new ScenarioModel()
                    {
                        ProjectId = model.ACCProjectId,
                        Revision = model.Revision,
                        Id = model.Id,
                        Name = model.Name,
                        FileUrn = model.FileUrn,
                        AuthoringEngine = model.AuthoringEngine,
                        Attributions = model.Attributions,
                        Geolocation = model.Geolocation,
                        SourceReference = model.SourceReference,
                        Representations = new List<ScenarioRepresentation>()
                    };

                    foreach (var representation in model.Representations)
                    {
                        var scenarioRepresentation = new ScenarioRepresentation()
                        {
                            Name = representation.Name,
                            Id = representation.Id,
                            Location = representation.Url ?? representation.Location,
                            TypeId = representation.TypeId,
                            GridOffset = new Point3() { X = representation.GridOffset.X, Y = representation.GridOffset.Y, Z = representation.GridOffset.Z },
                            GridDimensions = new Point2() { X = representation.GridDimensions.X, Y = representation.GridDimensions.Y },                            
                            Tiles = new List<ScenarioRepresentationTile>()
                        };

                        // A representation without tiles keeps an empty tile list rather than
                        // null.
                        if (representation.Tiles != null)
                        {
                            foreach (var tile in representation.Tiles)
                            {
                                scenarioRepresentation.Tiles.Add(new ScenarioRepresentationTile()
                                {
                                    GridIndexX = tile.GridIndexX,
                                    GridIndexY = tile.GridIndexY,
                                    ElevationOffset = tile.ElevationOffset,
                                    Location = tile.Url ?? tile.Location
                                });
                            }
                        }

                        scenarioModel.Representations.Add(scenarioRepresentation);
                    }

                    scenario.Models.Add(scenarioModel);
                }

                // Stored only after every model has been copied, so a reader never sees a scenario
                // that is still being filled.
                m_cachedScenarioMap[MakeScenarioCacheKey(projectId, scenarioFileUrn)] = scenario;
                return scenario;
            }
            return null;
        }

        /// <summary>
        /// Reads only the fetched-scenario cache for the document's current binding and never calls
        /// the service. It returns null until GetScenario has run for that project and scenario
        /// file URN, and again after the binding changes.
        /// </summary>
        public Scenario? TryGetCachedScenario(Document? document)
        {
            if (document == null || !document.IsModelInCloud)
                return null;

            var scenarioInfo = GetActiveScenario(document);
            if (scenarioInfo == null || string.IsNullOrEmpty(scenarioInfo.ProjectId)
                || string.IsNullOrEmpty(scenarioInfo.ScenarioFileUrn))
                return null;

            m_cachedScenarioMap.TryGetValue(
                MakeScenarioCacheKey(scenarioInfo.ProjectId, scenarioInfo.ScenarioFileUrn),
                out var cached);
            return cached;
        }

        /// <summary>
        /// For example, project p1 and file URN u1 give the key p1|u1.
        /// </summary>
        private static string MakeScenarioCacheKey(string projectId, string scenarioFileUrn)
            => projectId + "|" + scenarioFileUrn;

        /// <summary>
        /// Removes only the fetched scenario for the given binding; the binding map is left as it
        /// is, and a binding missing either id is ignored.
        /// </summary>
        private void InvalidateCachedScenario(ScenarioBasicInfo? scenarioInfo)
        {
            if (scenarioInfo == null)
                return;
            if (string.IsNullOrEmpty(scenarioInfo.ProjectId)
                || string.IsNullOrEmpty(scenarioInfo.ScenarioFileUrn))
                return;

            m_cachedScenarioMap.TryRemove(
                MakeScenarioCacheKey(scenarioInfo.ProjectId, scenarioInfo.ScenarioFileUrn),
                out _);
        }

        /// <summary>
        /// Returns a list in every path shown, empty when the client is disabled or the call yields
        /// nothing; each reference keeps only the scenario file URN and the id.
        /// </summary>
        public IList<ScenarioReferenceInfo>? GetScenariosOfRCM(string projectId, string rcmFileUrn)
        {
            IList<ScenarioReferenceInfo>? results = new List<ScenarioReferenceInfo>();
            if (Utilities.IsFormaConnectedClientDisabled(Application.UIApp?.Application))
                return results;

            var scenarioApiEndpoint = GetScenarioApiEndpoint();
            var region = GetActiveDocumentRegion();

            // Release 28 Upgrade: If no P01 required, call the compositor scenario service backend instead of forma website frontend
            var useFormalSrc = !Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("DisableFormalGetScenariosAPI"); // The switch to control if to call formal getScenarios API
            // The host comes from GetFormaBaseHost, so a cloud-config override of the scenarios
            // URL also moves this base.
            var baseUrl = useFormalSrc ?
                GetFormaBaseHost()
                    + "/api/scenario-service/v4"
                : null; // Only available when enabling the use of formal getScenarios API

            var result = ScenarioClientProvider.GetScenariosOfRCM(scenarioApiEndpoint, region, projectId, rcmFileUrn, useFormalSrc, baseUrl);
            var scenariosSchema = result?.Result;
            if (scenariosSchema != null)
            {
                foreach (var scenario in scenariosSchema.References)
                {
                    results.Add(new ScenarioReferenceInfo()
                    {
                        ScenarioFileUrn = scenario.ScenarioFileUrn,
                        ScenarioId = scenario.Id
                    });
                }
            }

            return results;
        }

        /// <summary>
        /// Bindings are keyed by cloud model URN, not by the Document object, so every Document for
        /// the same cloud model shares one active scenario.
        /// </summary>
        public ScenarioBasicInfo? GetActiveScenario(Document document)
        {
            if (document == null || !document.IsModelInCloud)
            {
                return null;
            }

            var cloudModelUrn = document.GetCloudModelUrn();
            if (m_cachedScenarioInfoMap.TryGetValue(cloudModelUrn, out var cachedValue))
            {
                return cachedValue;
            }
            return null;
        }

        /// <summary>
        /// Drops the outgoing scenario from the fetched-scenario cache, stores the new binding and
        /// runs the callbacks. A document with an empty cloud model URN still gets the invalidation
        /// but no new binding and no callbacks.
        /// </summary>
        public void SetActiveScenario(Document document, ScenarioBasicInfo scenarioInfo)
        {
            if (document == null || !document.IsModelInCloud)
            {
                return;
            }

            var oldScenarioInfo = GetActiveScenario(document);
            // The reference check also covers both being null; Equals catches a different instance
            // that ScenarioBasicInfo considers equal, and in both cases nothing changes and the
            // callbacks do not run.
            if (oldScenarioInfo == scenarioInfo || (oldScenarioInfo != null && oldScenarioInfo.Equals(scenarioInfo)))
            {
                JournalWriter.WriteAsyncEvent("No additional updates are needed for Scenario information.", () => {});
                return;
            }
            // Invalidate only the cached Scenario for the outgoing binding.
            // Other entries in m_cachedScenarioMap (other engines on the same scenario)
            // are intentionally left alone.
            InvalidateCachedScenario(oldScenarioInfo);

            var cloudModelUrn = document.GetCloudModelUrn();
            if (!string.IsNullOrEmpty(cloudModelUrn))
            {
                m_cachedScenarioInfoMap[cloudModelUrn] = scenarioInfo;
                JournalWriter.WriteAsyncEvent("Scenario information updated of the active document.", () => {});
                // Callbacks run on the calling thread after the map update, so each one already
                // sees the new binding through GetActiveScenario.
                foreach (var callback in m_scenarioChangedCallbacks)
                {
                    callback.Invoke(cloudModelUrn, scenarioInfo);
                }
            }
        }

        /// <summary>
        /// System.Text.Json writes the dictionary as a JSON object with one property per cloud
        /// model URN.
        /// </summary>
        public string GetDumpedScenarioInfoMap()
        {
            return JsonSerializer.Serialize(m_cachedScenarioInfoMap);
        }

        /// <summary>
        /// Null and already registered callbacks are ignored, so each callback runs at most once
        /// per change.
        /// </summary>
        public void RegisterActiveScenarioChangedCallback(IActiveScenarioChangedCallback callback)
        {
            if (callback == null)
            {
                return;
            }

            if (!m_scenarioChangedCallbacks.Contains(callback))
            {
                m_scenarioChangedCallbacks.Add(callback);
            }
        }

        /// <summary>
        /// Unregistering a null or unknown callback does nothing.
        /// </summary>
        public void UnregisterActiveScenarioChangedCallback(IActiveScenarioChangedCallback callback)
        {
            if (callback == null)
            {
                return;
            }

            if (m_scenarioChangedCallbacks.Contains(callback))
            {
                m_scenarioChangedCallbacks.Remove(callback);
            }
        }

        /// <summary>
        /// Removes the binding and its fetched scenario, but unlike SetActiveScenario it does not
        /// run the changed callbacks.
        /// </summary>
        public void ClearActiveScenario(Document document)
        {
            if (document == null || !document.IsModelInCloud)
            {
                return;
            }

            var cloudModelUrn = document.GetCloudModelUrn();
            if (string.IsNullOrEmpty(cloudModelUrn))
            {
                return;
            }

            if (m_cachedScenarioInfoMap.TryRemove(cloudModelUrn, out var removed))
            {
                InvalidateCachedScenario(removed);
            }
        }

        /// <summary>
        /// Stores the model's representation list in the document's cache, which is created on
        /// demand, then downloads content by format: IFC as bytes, including each tile, and Parcel
        /// and Road as text. Representations of other formats are only listed. Each download blocks
        /// the caller.
        /// </summary>
        public void SetUpCacheForScenarioModelRepresentations(Document document, string scenarioModelId, IList<ScenarioRepresentation> representations)
        {
            if (document == null || representations == null || string.IsNullOrEmpty(scenarioModelId))
            {
                return;
            }

            var docCache = m_representationCacheMap.GetOrAdd(document, _ => new DocumentRepresentationsCache());
            docCache.SetUpScenarioModelRepresentations(scenarioModelId, representations);

            // Pre-download and cache the representations for the document.
            foreach (var representation in representations)
            {
                if (representation == null)
                {
                    continue;
                }

                var format = Util.ParseRepresentationFormat(representation);
                var representationUrl = representation.Location;
                switch (format)
                {
                    case RefModelFormat.IFC:
                        {
                            if (!Util.IsValidHttpUrl(representationUrl))
                            {
                                var uri = new Uri(GetFormaBaseHost());
                                representationUrl = new Uri(uri, representationUrl).ToString();
                            }
                            docCache.SetUpCacheForRepresentation(representationUrl, RepresentationContentType.eBytes);

                            if (representation.Tiles != null)
                            {
                                foreach (var tile in representation.Tiles)
                                {
                                    // Tile locations are passed as they are;
                                    // SetUpCacheForRepresentation skips any that are null or not
                                    // valid HTTP URLs.
                                    docCache.SetUpCacheForRepresentation(tile?.Location, RepresentationContentType.eBytes);
                                }
                            }
                            break;
                        }
                    case RefModelFormat.Parcel:
                    case RefModelFormat.Road:
                        {
                            if (!Util.IsValidHttpUrl(representationUrl))
                            {
                                var uri = new Uri(GetFormaBaseHost());
                                representationUrl = new Uri(uri, representationUrl).ToString();
                            }
                            docCache.SetUpCacheForRepresentation(representationUrl, RepresentationContentType.eString);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Uses the model's cached list to remove each representation's content under the same
        /// resolved URL used at set-up, and each tile under its raw location, then removes the
        /// list. It does nothing when the document has no cache or the model has no entry.
        /// </summary>
        public void RemoveCacheForScenarioModelRepresentations(Document document, string scenarioModelId)
        {
            if (document == null || string.IsNullOrEmpty(scenarioModelId))
            {
                return;
            }

            if (!m_representationCacheMap.TryGetValue(document, out var docCache))
            {
                // Not found the cache for document.
                return;
            }

            var cachedRepresentations = docCache.GetCachedScenarioModelRepresentations(scenarioModelId);
            if (cachedRepresentations == null)
            {
                // Not found the cached representations by the scenarioModelId.
                return;
            }

            // Remove the cache of dependent representations.
            foreach (var representation in cachedRepresentations)
            {
                if (representation == null)
                {
                    continue;
                }

                var representationUrl = representation.Location;
                // The URL is resolved the same way as in
                // SetUpCacheForScenarioModelRepresentations, or the content would stay under the
                // URL it was stored with.
                if (!Util.IsValidHttpUrl(representationUrl))
                {
                    var uri = new Uri(GetFormaBaseHost());
                    representationUrl = new Uri(uri, representationUrl).ToString();
                }
                docCache.RemoveCacheForRepresentation(representationUrl);

                if (representation.Tiles != null)
                {
                    foreach (var tile in representation.Tiles)
                    {
                        docCache.RemoveCacheForRepresentation(tile?.Location);
                    }
                }
            }

            // Remove the cache of representations for the specified scenario model.
            docCache.RemoveCacheForScenarioModelRepresentations(scenarioModelId);
        }

        /// <summary>
        /// Returns the copy made at set-up, not the list the caller passed in.
        /// </summary>
        public IList<ScenarioRepresentation>? GetCachedScenarioModelRepresentations(
            Document document,
            string scenarioModelId)
        {
            if (document == null || string.IsNullOrEmpty(scenarioModelId))
            {
                return null;
            }

            if (m_representationCacheMap.TryGetValue(document, out var docCache))
            {
                return docCache.GetCachedScenarioModelRepresentations(scenarioModelId);
            }

            return null;
        }

        /// <summary>
        /// Gives a new empty list when the document or its cache is missing, so callers can loop
        /// over the result without a null check.
        /// </summary>
        public IList<ScenarioRepresentation> GetCachedScenarioModelRepresentationsByType(
            Document document,
            SupportedDataType scenarioModelType)
        {
            if (document == null)
            {
                return new List<ScenarioRepresentation>();
            }

            if (m_representationCacheMap.TryGetValue(document, out var docCache))
            {
                return docCache.GetAllCachedRepresentationsByModelType(scenarioModelType);
            }

            return new List<ScenarioRepresentation>();
        }

        /// <summary>
        /// The lookup is by URL inside the document's cache, so pass the resolved absolute URL;
        /// relative locations are never stored.
        /// </summary>
        public RepresentationContent? GetCachedRepresentationContent(Document document, string representationUrl)
        {
            if (document == null)
            {
                return null;
            }
            if (m_representationCacheMap.TryGetValue(document, out var docCache))
            {
                return docCache.GetCachedRepresentationContent(representationUrl);
            }
            return null;

        }

        /// <summary>
        /// Drops the document's whole cache, content and model lists together; the next set-up for
        /// this document starts a new cache.
        /// </summary>
        public void ClearCachedRepresentationContents(Document document)
        {
            if (document == null)
            {
                return;
            }

            m_representationCacheMap.TryRemove(document, out _);
        }
    }
}
