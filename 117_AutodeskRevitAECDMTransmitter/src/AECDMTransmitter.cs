/*
 * Builds and uploads a payload of the elements changed in each sync with central, driven by a
 * fixed order of Revit events. HandleDocumentSynchronizingWithCentral decides whether the model
 * qualifies. If it does, it creates a fresh MetricHelper and a per-sync SessionProvider that holds
 * the converter pipeline, identity provider and service clients.
 * HandleDocumentReadyToSaveToCentral then works in two stages. At PreTransferredToCloud it
 * collects the changed elements, registers their custom parameters, writes payload files and
 * starts an upload that is pushed onto _sessions. At PostModelUpToDateStatusUpdate it blocks on
 * that upload and hands its token to the save, aborting the save on any failure.
 * HandleDocumentSynchronizedWithCentral removes or keeps the local payloads and tears down the
 * per-sync state; a non-null MetricHelper marks a sync in progress throughout.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Autodesk.AECDM;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataConverter;
using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.DataTransmitter;
using Autodesk.AECDM.Http;
using Autodesk.AECDM.ParameterServiceClient;
using Autodesk.AECDM.ParameterServiceClient.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy.Logger;
using Autodesk.AECDM.Revit.Utils;
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.Schema.SchemaRepository;
using Autodesk.AECDM.SchemaServiceClient;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Autodesk.Extensions.Http.ForgeRetry;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.C4R;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.CloudWorksharing.ModelData;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.FCC.FormaConnected;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static System.Convert;
using AECDataConverterPipeline = Autodesk.AECDM.DataConverter.AECDataConverterPipeline;

namespace Autodesk.Revit.AECDMTransmitter
{
    /// <summary>
    /// AECDMTransmitter handles cloud model synchronization events, generates AECDM payloads for the changed elements, and uploads them to the AEC data model service.
    /// </summary>
    internal class AECDMTransmitter : System.IDisposable
    {
        /// <summary>
        /// Resolved from GlobalProvider in the constructor and cleared by Dispose; every handler
        /// and helper logs through it.
        /// </summary>
        private ILogger<AECDMTransmitter> _logger;
        /// <summary>
        /// Created only when a sync qualifies and reset to null when the sync finishes. The ready
        /// and synchronized handlers return early while it is null, so it doubles as the "sync in
        /// progress" flag.
        /// </summary>
        private MetricHelper MetricHelper { get; set; }
        /// <summary>
        /// Built once in the constructor and kept until Dispose. It holds the services that outlive
        /// a single sync: logging, schema repository, token provider, data transmitter and status
        /// manager.
        /// </summary>
        private ServiceProvider GlobalProvider { get; set; }
        /// <summary>
        /// Rebuilt for each qualifying sync by ConfigureDataConverterPipeline, and disposed and
        /// nulled when the sync completes. It stays null if pipeline configuration threw.
        /// </summary>
        private ServiceProvider SessionProvider { get; set; }

        /// <summary>
        /// One entry is pushed per PreTransferredToCloud stage, and Peek returns the latest. The
        /// stack is emptied after the sync, on a failed save, or on Dispose.
        /// </summary>
        private readonly Stack<AwaitableSession> _sessions = new();
        /// <summary>
        /// Lives as long as this instance, so Revit type ids and schemas resolved in one sync are
        /// reused by later syncs for the same account id.
        /// </summary>
        private readonly ParameterSchemaCache _parameterCache = new();
        private bool _disposed;

        private Version RevitAPIVersion { get => typeof(Document).Assembly.GetName().Version; }

        /// <summary>
        /// All global services must exist before any event handler runs, so they are built here
        /// rather than lazily.
        /// </summary>
        public AECDMTransmitter(ControlledApplication app)
        {
            ConfigureRevitSessionServices(app);
        }

        public void HandleDocumentSynchronizingWithCentral(ControlledApplication app, Document document)
        {
            ThrowIfDisposed();
            // On the qualifying path the session timer starts before the pipeline is built. If
            // ConfigureDataConverterPipeline throws, MetricHelper is already set while
            // SessionProvider stays null, which the PreTransferredToCloud stage checks for.
            if (IsEnableSyncToAECDM(document))
            {
                MetricHelper = new MetricHelper();
                MetricHelper.LogSessionStart();
                ConfigureDataConverterPipeline(app, document);
            }
            else
            {
                // Only cloud models get the "not qualified" log line; local models are skipped
                // silently.
                if (document.IsModelInCloud)
                {
                    _logger.LogMessage($"The model {document.GetCloudModelPath().GetPath()} is not qualified to upload data on AECDM.");
                }
            }
        }

        public void HandleDocumentSynchronizedWithCentral(Document document)
        {
            ThrowIfDisposed();
            // A null MetricHelper means this sync was never set up, so there is no session or
            // provider to clean up.
            if (MetricHelper == null)
            {
                return;
            }
            MetricHelper.LogSessionEnd();
            // By default every session is popped and its payload folder deleted. With the
            // keep-local debug mode the folders stay on disk and analytics for the latest session
            // are written beside them instead.
            if (!AECDMDebugModes.IsKeepAECDMTransmitterLocalPayloadEnabled())
            {
                while (_sessions.Count > 0)
                {
                    var awaitableSession = _sessions.Pop();
                    CleanupLocalPayload(awaitableSession);
                }
            }
            else
            {
                if (_sessions.Count > 0)
                {
                    // Only the session on top of the stack, the most recently pushed one, is
                    // reported.
                    var session = _sessions.Peek().Session;
                    var transmitterMetrics = SessionProvider.GetService<IExportMetrics>();
                    var sessionMetrics = MetricHelper.GetSessionMetrics();
                    var parametersData = AssembleAnalysisData(transmitterMetrics, sessionMetrics, session.Metrics);

                    // The analytics file goes into the model directory next to the numbered
                    // payload folders, named after the session's CurrentVersion.
                    var analyticsFilePath = Path.Join(GetModelDirectory(document), $"analytics-{session.CurrentVersion}.json");
                    File.WriteAllText(analyticsFilePath, JsonConvert.SerializeObject(parametersData));

                    //Final log
                    var abbreviatedData = AssembleAnalysisData(transmitterMetrics, sessionMetrics, session.AbbreviatedMetrics);
                    _logger.LogMessage("CloseUploadSession-" + JsonConvert.SerializeObject(abbreviatedData));
                    // Clearing the stack here does not dispose the sessions, so their payload
                    // directories are left in place.
                    _sessions.Clear();
                }
            }
            // Dropping both per-sync objects makes any later ready-to-save event for this sync a
            // no-op until the next synchronizing event rebuilds them.
            SessionProvider?.Dispose();
            SessionProvider = null;
            MetricHelper = null;
        }

        public void HandleDocumentReadyToSaveToCentral(DocumentReadyToSaveToCentralEventArgs readyEvent)
        {
            // The debug switch bypasses the transmitter completely, so the save proceeds without
            // any payload.
            if (AECDMDebugModes.IsDisableAECDMTransmitterEnabled())
            {
                return;
            }

            if (MetricHelper == null)
            {
                return;
            }
            ThrowIfDisposed();
            // A failed save cancels each session upload whose token source is not already
            // cancelled, waits for those uploads, drops all sessions and aborts the save.
            if (readyEvent.Status != RevitAPIEventStatus.Succeeded)
            {
                // Cancel any remaining upload tasks
                var uploadTasks = new List<Task<string>>{};
                foreach (var session in _sessions)
                {
                    if (session.UploadTask != null)
                    {
                        var cancellationSource = session.CancellationTokenSource;
                        if (cancellationSource != null && !cancellationSource.IsCancellationRequested)
                        {
                            session.CancellationTokenSource.Cancel();
                            uploadTasks.Add(session.UploadTask);
                        }
                    }
                }
                // Block current thread until all tasks end; the AggregateException thrown for a
                // cancelled or failed upload is caught, so the sessions are cleared and the save aborted.
                try
                {
                    // This blocks the calling Revit thread until every collected upload has
                    // finished or observed cancellation.
                    Task.WhenAll(uploadTasks).Wait();
                }
                catch (AggregateException)
                {
                }
                // The save is aborted only after every collected upload has stopped.
                _sessions.Clear();
                readyEvent.AbortSaveToCentral();
                return;
            }

            // Other stages fall through the switch untouched.
            switch (readyEvent.SaveToCentralStage)
            {
                case SaveToCentralStage.PreTransferredToCloud:
                    // A null provider here means pipeline configuration failed during the
                    // synchronizing event. Without it nothing can be generated, so the save is
                    // aborted and an error facet is recorded.
                    if (SessionProvider == null)
                    {
                        _logger.LogMessage("SessionProvider should NOT be null.");
                        readyEvent.AbortSaveToCentral();
                        Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.Errors, "Error: AECDM failure - SessionProvider is null");
                        return;
                    }

                    // The document and application come from the session container, so they are
                    // the same instances the pipeline was configured with.
                    Document document = SessionProvider.GetService<Document>();
                    RevitProxy revitProxy = new RevitProxy(document);
                    var revitApp = SessionProvider.GetService<ControlledApplication>();

                    //Get document access status
                    var aecdmStatusManager = GlobalProvider!.GetService<IAecdmStatusManager>();
                    // The status is fetched again at this stage; any lookup failure yields Unknown
                    // with IsLegacyGroup false rather than an exception.
                    var aecdmStatus = GetAecdmStatus(
                        aecdmStatusManager,
                        document!.GetHubId(),
                        document!.GetProjectId(),
                        document!.GetCloudModelUrn(),
                        document!.GetCloudModelPath().Region);

                    // Prepare session info
                    var awaitableSession = StartUploadSession(
                        revitApp,
                        revitProxy,
                        readyEvent,
                        _logger,
                        GetActiveScenarioInfo(revitApp, document),
                        aecdmStatus);

                    // Registration of custom parameters for updated elements
                    if (!AECDMDebugModes.IsDisableAECDMCustomParameterEnabled() &&
                        !(RegisterCustomParametersForChangedElements(awaitableSession.Session.Created, awaitableSession.Session.Updated, MetricHelper)))
                    {
                        _logger.LogMessage("Register custom parameters failed.");
                    }

                    //Generate payload and start upload session
                    if (!GenerateAndStartUpload(readyEvent.LatestEpisodeGuid, readyEvent.LatestModelVersion, awaitableSession))
                    {
                        readyEvent.AbortSaveToCentral();
                        Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.Errors, "Error: AECDM failure - GenerateAndStartUpload failed");
                    }

                    // The session is pushed even when generation failed, so the synchronized
                    // handler still disposes it and removes its folder.
                    _sessions.Push(awaitableSession);

                    break;
                // Records change counts for analytics, then blocks until the upload started in the
                // previous stage yields its token.
                case SaveToCentralStage.PostModelUpToDateStatusUpdate:
                    var transmitterMetrics = SessionProvider.GetService<IExportMetrics>();

                    var sessionMetrics = MetricHelper.GetSessionMetrics();

                    long created = 0;
                    long updated = 0;
                    long deleted = 0;
                    // The counts are read from the "numbers" entry only when it is a
                    // ConcurrentDictionary<string, long>; any other shape leaves all three at
                    // zero. For example, created 3, updated 5 and deleted 1 give an
                    // ElementsUploaded value of 9.
                    if (sessionMetrics.ContainsKey("numbers"))
                    {
                        var numbers = sessionMetrics["numbers"] as ConcurrentDictionary<string, long>;
                        if (numbers != null)
                        {
                            numbers.TryGetValue("created", out created);
                            numbers.TryGetValue("updated", out updated);
                            numbers.TryGetValue("deleted", out deleted);
                        }
                    }
                    var changedCount = ToInt32(created) + ToInt32(updated) + ToInt32(deleted);

                    Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.SyncedWC, "true");
                    Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.ElementsUploaded, changedCount.ToString());
                    if (transmitterMetrics != null)
                    {
                        Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.ParametersUploaded, transmitterMetrics.ExportedParameterCount.ToString());
                    }


                    // Peek returns the session pushed at PreTransferredToCloud of this sync.
                    AwaitableSession session = _sessions.Peek();

                    WaitUploadFinish(readyEvent, session);
                    break;
            }
        }

        public void HandleDocumentOpened(DocumentOpenedEventArgs e)
        {
            if (AECDMDebugModes.IsDisableAECDMTransmitterEnabled())
            {
                return;
            }

            // Only successful opens of cloud, non-linked models by a logged-in user trigger the
            // status lookup below.
            if (e.Status != RevitAPIEventStatus.Succeeded || e.Document == null)
            {
                return;
            }

            // Exclude no cloud model, and link model
            if (!e.Document.IsModelInCloud || e.Document.IsLinked)
            {
                return;
            }

            if (!AdWebServicesBase.GetInstance().IsLoggedIn())
            {
                return;
            }
            var hubId = e.Document.GetHubId();
            var projectId = e.Document.GetProjectId();

            IAecdmStatusManager aecdmStatusManager = GlobalProvider!.GetService<IAecdmStatusManager>();

            var modelUrn = e.Document.GetCloudModelUrn();
            var region = e.Document.GetCloudModelPath().Region;
            // The status lookup runs in the background and its result is only logged; the handler
            // returns without waiting, and the discarded task is not observed here.
            _ = Task.Run(async () =>
            {
                var status = await aecdmStatusManager!.GetAecdmStatusAsync(hubId, projectId, modelUrn, region).ConfigureAwait(false);
                _logger.LogInformation($"GetAecdmStatus - AECDM status for hub {hubId}, model {modelUrn}, region: {region}: {status.Status} (IsLegacyGroup: {status.IsLegacyGroup}) in document opened event.");
            });
        }

        /// <summary>
        /// Captures the payload path before disposing the session, deletes the folder recursively,
        /// then removes the parent model directory once it is empty. Any exception is logged and
        /// swallowed, so the caller's loop goes on to the remaining sessions.
        /// </summary>
        private void CleanupLocalPayload(AwaitableSession session)
        {
            try
            {
                var payloadDirectoryPath = session.PayloadDirectoryPath;
                session.Dispose();
                if (!string.IsNullOrEmpty(payloadDirectoryPath) && Directory.Exists(payloadDirectoryPath))
                {
                    Directory.Delete(payloadDirectoryPath, true);
                    // If parent directory becomes empty, delete it too to have a clean state
                    var parentPath = Path.GetDirectoryName(payloadDirectoryPath);
                    // The parent is removed only when no files or folders remain, so payloads of
                    // other versions under the same model are kept.
                    if (parentPath != null && Directory.Exists(parentPath) && !Directory.EnumerateFileSystemEntries(parentPath).Any())
                    {
                        Directory.Delete(parentPath);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogMessage("CleanupLocalPayload-" + ex.Message);
            }
        }

        /// <summary>
        /// Returns null when the extended service is missing, when no active scenario exists, or
        /// when anything throws, so the upload session simply gets no scenario info.
        /// </summary>
        private FormaActiveScenarioInfo? GetActiveScenarioInfo(ControlledApplication app, Document document)
        {
            try
            {
                var uiProvider = app.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                if (uiProvider == null)
                {
                    _logger.LogMessage("IFormaConnectedUIProvider is null in AECDMTransmitter.");
                }
                var scenarioInfo = uiProvider?.GetActiveScenario(document);
                if (scenarioInfo == null)
                {
                    return null;
                }
                var lineageUrn = document.GetCloudModelUrn();
                // The scenario entity id is derived from a StableIdentityProvider over the model's
                // lineage URN, with the fixed inputs 1 and "ScenarioModelEntity".
                var identityProvider = new StableIdentityProvider(lineageUrn);
                long scenarioEntityGuid = 1;
                var scenarioEntityId = identityProvider.GetElementId(scenarioEntityGuid, "ScenarioModelEntity", lineageUrn);
                return new FormaActiveScenarioInfo
                {
                    ScenarioFileUrn = scenarioInfo.ScenarioFileUrn,
                    ScenarioId = scenarioInfo.ScenarioId,
                    ScenarioEntityId = scenarioEntityId
                };
            }
            catch (Exception ex)
            {
                _logger.LogException("GetActiveScenarioInfo failed, error is ", ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the long-lived container and resolves the logger from it, so the logger is
        /// available before any event arrives.
        /// </summary>
        private void ConfigureRevitSessionServices(ControlledApplication app)
        {
            ServiceCollection serviceDescriptors = new ServiceCollection();
            serviceDescriptors
                .AddSingleton(app)
                .AddLogging(logging =>
                {
                    // Log output goes to the Revit journal, with Information as the default level.
                    logging.AddRevitJournal(configure =>
                    {
                        configure.Default = LogLevel.Information;
                    }, app);
                })
                .AddSingleton<ISchemaRepository>((provider) =>
                {
                    return new RevitSchemaRepo();
                })
                .AddForgeRetryHandlerServices()
                ;
            // The same token provider instance is registered and also passed to the data
            // transmitter, so both share one token source.
            var tokenProvider = new RevitTokenProvider();
            serviceDescriptors.AddSingleton<ITokenProvider>(tokenProvider);
            // WorkflowId is a factory rather than a value, so each invocation produces a fresh
            // identifier.
            var context = new HttpHeaderContext
            {
                WorkflowName = HttpHeaderWorkflowName.Sync,
                WorkflowId = () => Guid.NewGuid().ToString("N").ToLower(),
                ClientId = "Revit",
                Monitor = false
            };
            var forgeBaseUrl = GetForgeBaseUrl();
            // The trailing slash in "/aecds/" matters, because HttpClient resolves relative
            // request paths against the base address and would otherwise replace the last segment.
            serviceDescriptors.AddAECDataTransmitterWithTokenProvider((http) => http.BaseAddress = new Uri(forgeBaseUrl + "/aecds/"), tokenProvider, context);
            // Register HttpClient for FCC toggle options fetcher.
            serviceDescriptors.AddHttpClient<IFCCToggleOptionsFetcher, FCCToggleOptionsFetcher>((http) => http.BaseAddress = new Uri(forgeBaseUrl));

            serviceDescriptors
                .AddSingleton<IAecdmStatusManager>((provider) =>
                {
                    var userId = AdWebServicesBase.GetInstance().GetUserId();
                    return new AecdmStatusManager(provider.GetService<ILogger<AECDMTransmitter>>(),
                        app,
                        provider.GetService<ITokenProvider>(),
                        provider.GetService<Autodesk.AECDM.DataTransmitter.Abstractions.IDataTransmitter>(),
                        provider.GetService<IFCCToggleOptionsFetcher>(),
                        userId);
                });

            GlobalProvider = serviceDescriptors!.BuildServiceProvider();
            _logger = GlobalProvider.GetService<ILogger<AECDMTransmitter>>();
            _logger.LogMessage($"Revit host (for manifest): VersionNumber={app.VersionNumber}, VersionBuild={app.VersionBuild}, SubVersionNumber={app.SubVersionNumber} (product sub-version), Build label: {GetRevitBuildLabel()}");
        }

        private static string GetForgeBaseUrl()
        {
            return ForgeEndpoints.GetForgeBaseUrl();
        }

        /// <summary>
        /// Resolves the model's status synchronously, chooses the identity provider, builds
        /// component and entity allow-lists from debug flags, assembles the converter pipeline, and
        /// registers everything in a new SessionProvider. Any failure is logged and rethrown to the
        /// synchronizing handler.
        /// </summary>
        private void ConfigureDataConverterPipeline(ControlledApplication app, Document document)
        {
            AecdmStatusManager aecdmStatusManager;
            string lineageUrn;
            string forgeBaseUrl;
            try
            {
                lineageUrn = document.GetCloudModelUrn();
                var userId = AdWebServicesBase.GetInstance().GetUserId();
                forgeBaseUrl = GetForgeBaseUrl();
                var region = document!.GetCloudModelPath().Region;
                aecdmStatusManager = (AecdmStatusManager)GlobalProvider.GetService<IAecdmStatusManager>();
                // Task.Run plus GetResult blocks the caller until the status arrives, keeping the
                // awaited continuation off the calling thread.
                var aecdmStatus = Task.Run(async () =>
                    {
                        var aecdmStatus = await aecdmStatusManager.GetAecdmStatusAsync(
                        document.GetHubId(),
                        document.GetProjectId(),
                        lineageUrn,
                        document.GetCloudModelPath().Region).ConfigureAwait(false);
                        return aecdmStatus;
                    })
                    .GetAwaiter()
                    .GetResult();
                // Legacy-group models get a LegacyIdentityProvider and all others a
                // StableIdentityProvider. The chosen instance goes into both RevitContext and
                // SessionProvider, so element ids and the element group id come from the same
                // provider.
                IIdentityProvider identityProvider = new StableIdentityProvider(lineageUrn);
                if (aecdmStatus.IsLegacyGroup)
                {
                    identityProvider = new LegacyIdentityProvider(lineageUrn);
                }

                bool isDisableGeometryComponent = AECDMDebugModes.IsDisableAECDMGeometryComponentEnabled();
                bool isEnableAnalyticalModelComponent = AECDMDebugModes.IsEnableAECDMAnalyticalModelComponentEnabled();
                bool isDisableGeoLocationComponent = AECDMDebugModes.IsDisableAECDMGeolocationComponentEnabled();

                // With no debug flags set, the list holds the 3 geometry ids plus the 2
                // geolocation ids, 5 in all; the analytical set is added only on opt-in.
                List<string> elementProductionList = new List<string>();
                if (!isDisableGeometryComponent)
                {
                    elementProductionList.AddRange(new List<string>
                    {
                        "autodesk.aec:component.representation.axis-1.0.0",
                        "autodesk.aec:originPoint-1.0.0",
                        "autodesk.aec:component.representation.body-1.0.0",
                    });
                }
                if (isEnableAnalyticalModelComponent)
                {
                    elementProductionList.AddRange(new List<string>
                    {
                        "autodesk.aec.structural:node-1.0.0",
                        "autodesk.aec.structural:member-1.0.0",
                        "autodesk.aec.structural:panel-1.0.0",
                        "autodesk.aec.structural:panelOpening-1.0.0",
                        "autodesk.aec.structural:analyticalLink-1.0.0",
                        "autodesk.aec.structural:support-1.0.0",
                        "autodesk.aec.structural:support.point-1.0.0",
                        "autodesk.aec.structural:support.line-1.0.0",
                        "autodesk.aec.structural:support.area-1.0.0",
                        "autodesk.aec.structural:materialBasePhysicalProperties-1.0.0",
                        "autodesk.aec.structural:sectionMemberGeometricalProperties-1.0.0",
                        "autodesk.aec.structural:sectionPanelGeometricalProperties-1.0.0",
                        "autodesk.aec.structural:load.concentrated-1.0.0",
                        "autodesk.aec.structural:load.linearlyUniform-1.0.0",
                        "autodesk.aec.structural:load.linearlyVariable-1.0.0",
                        "autodesk.aec.structural:load.areaUniform-1.0.0",
                        "autodesk.aec.structural:loadCase-1.0.0",
                        "autodesk.aec.structural:load-1.0.0"
                    });
                }
                if (!isDisableGeoLocationComponent)
                {
                    elementProductionList.AddRange(new List<string>
                    {
                        "autodesk.aec.geospatial:component.geolocationInfo-2.0.0",
                        "autodesk.aec.geospatial:component.controlPoint-2.0.0"
                    });
                }
                // Only component producers named in the list are allowed; disabling geometry and
                // geolocation without enabling the analytical set yields an empty allow-list.
                IComponentProviderFilter elementFilter = ComponentFilter.CreateAllowList(elementProductionList);

                var entityProductionList = new List<string>();
                // The entity list holds just the scenario model id unless that component is
                // disabled, in which case it is empty.
                bool isDisableScenarioModelComponent = AECDMDebugModes.IsDisableAECDMScenarioModelComponentEnabled();
                if (!isDisableScenarioModelComponent)
                {
                    entityProductionList.Add("autodesk.aec.forma:scenarioModel-2.0.0");
                }
                IEntityProviderFilter entityFilter = EntityProviderFilter.CreateAllowList(entityProductionList);

                // AECDM Services
                var transmitterMetrics = GlobalProvider!.GetService<ILogger<RevitExportMetrics>>();
                RevitProxy revitProxy = new RevitProxy(document);
                DependencyCollector dependencyCollector = new DependencyCollector(revitProxy);
                // The one RevitExportMetrics instance is used by RevitContext during conversion
                // and also registered as IExportMetrics, so counts recorded by the pipeline are
                // what the handlers later read.
                RevitExportMetrics exportMetrics = new RevitExportMetrics(transmitterMetrics);
                ISchemaRepository globalSchemaRepo = GlobalProvider.GetService<ISchemaRepository>();
                RevitContext revitContext = new RevitContext(lineageUrn, userId, identityProvider, exportMetrics, dependencyCollector, revitProxy);
                // The parameter utility starts with an empty schema set and is reached later
                // through pipeline.Context.ParameterUtil during custom parameter registration.
                ParameterUtilProxy parameterUtil = new ParameterUtilProxy(document, new HashSet<RevitCustomParameterSchema>());
                var pipelineBuilder = new AECDataConverterPipelineBuilder(GlobalProvider.GetService<ILogger<AECDataConverterPipelineBuilder>>());
                // One pipeline serves both the element export and the revision output, with the
                // same element filter applied to both.
                AECDataConverterPipeline converterPipeline = pipelineBuilder
                    .RunInRevitContextMode(globalSchemaRepo, revitContext, parameterUtil)
                    .WithRevitElementProducersAndComposers(elementFilter, entityFilter)
                    .WithRevisionProducerAndComposers(elementFilter)
                    .Build();

                // Start session provider
                var tokenProvider = GlobalProvider.GetService<ITokenProvider>();
                var sessionServiceDescriptors = new ServiceCollection();
                sessionServiceDescriptors.AddSchemaServiceClientWithTokenProvider(
                    (http) => http.BaseAddress = new Uri($"{forgeBaseUrl}/schema/"),
                    tokenProvider, region);
                // The test debug mode swaps in a mocked parameter client so registration failures
                // can be exercised.
                if (AECDMDebugModes.IsTestFailAECDMCustomParameterEnabled())
                {
                    sessionServiceDescriptors.AddSingleton<IParameterServiceClient, MockedParameterServiceClient>();
                }
                else
                {
                    sessionServiceDescriptors.AddParameterServiceClientWithTokenProvider(
                        (http) => http.BaseAddress = new Uri($"{forgeBaseUrl}/parameters/"),
                        tokenProvider, userId, region);
                }
                // Everything is a singleton, so scopes created from this provider resolve the same
                // document, pipeline and metrics instances.
                SessionProvider = sessionServiceDescriptors
                    .AddSingleton(app)
                    .AddSingleton(document)
                    .AddSingleton(identityProvider)
                    .AddSingleton(converterPipeline)
                    .AddSingleton<IExportMetrics>(exportMetrics)
                    .AddSingleton<RevitCustomParameterSchemaHelper>()
                    .AddForgeRetryHandlerServices()
                    .BuildServiceProvider();
            }
            catch (Exception ex)
            {
                _logger.LogException("SessionProvider is null due to ConfigureDataConverterPipeline failed, error is ", ex);
                throw;
            }


        }

        /// <summary>
        /// Times payload generation in the "GeneratePayload" sub-session and emits its analytics
        /// whether or not generation succeeded. The upload is started only on success and is not
        /// awaited here; WaitUploadFinish collects its result later.
        /// </summary>
        private bool GenerateAndStartUpload(Guid episodeGuid, int modelVersion, AwaitableSession session)
        {
            bool succeeded;
            using (MetricHelper.WithMetricsSession("GeneratePayload"))
            {
                succeeded = GeneratePayloadFiles(episodeGuid, modelVersion, session, MetricHelper);
            }
            EmitSkyscraperAnalytics("GeneratePayload");
            if (succeeded)
            {
                session.Upload(MetricHelper);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Blocks until the session's upload task yields a token and passes it to the save as
        /// ExtraResource. Any exception, including a null or empty token, is logged and aborts the
        /// save.
        /// </summary>
        private void WaitUploadFinish(DocumentReadyToSaveToCentralEventArgs readyToSaveToCentralArg, AwaitableSession session)
        {
            try
            {
                // This debug switch forces the failure path for testing.
                if (AECDMDebugModes.IsUploadAECDMPayloadFailureEnabled())
                {
                    throw new System.Net.WebException("UploadAECDMPayloadFailure Test");
                }

                using (MetricHelper.WithMetricsSession("UploadPayloadForeground"))
                {
                    // Blocking on the task rethrows any upload exception directly rather than
                    // wrapped in an AggregateException, and the catch below turns it into an
                    // aborted save.
                    var token = session.UploadTask!.ConfigureAwait(false).GetAwaiter().GetResult();
                    EmitSkyscraperAnalytics("UploadPayloadBackground");
                    if (string.IsNullOrEmpty(token))
                    {
                        throw new System.IO.InvalidDataException("Cannot generate or upload payload files successfully");
                    }
                    // The token travels with the save through ExtraResource.
                    readyToSaveToCentralArg.ExtraResource = token;
                }
                EmitSkyscraperAnalytics("UploadPayloadForeground");
            }
            catch (Exception ex)
            {
                _logger.LogMessage("Upload task failed: " + ex.Message);
                readyToSaveToCentralArg.AbortSaveToCentral();
                Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.Errors, "Error: AECDM failure - WaitUploadFinish failed");
            }
        }

        /// <summary>
        /// Validates its inputs, prepares a versioned output folder, converts created and updated
        /// elements into "upsert" records and deleted ones into a single "delete" record, records
        /// counts, finishes the pipeline and writes the files. Returns false on invalid input or
        /// any exception.
        /// </summary>
        private bool GeneratePayloadFiles(Guid latestEpisode, int baseVersion, AwaitableSession awaitableSession, MetricHelper transmitterMetrics)
        {
            var session = awaitableSession.Session;

            // An empty episode or a negative base version fails before anything touches the disk.
            if (latestEpisode == Guid.Empty || baseVersion < 0)
            {
                return false;
            }

            try
            {
                // The scope is disposed when the method exits; because the services are
                // singletons, the pipeline and metrics survive it.
                using var scope = SessionProvider!.CreateScope();

                Document document = scope.ServiceProvider!.GetService<Document>();
                // Payloads go into a folder named for the next version; for example, base version
                // 4 writes into ".../5".
                var directoryPath = Path.Join(GetModelDirectory(document!), $"{baseVersion + 1}");

                // The path is recorded before anything else can fail, so CleanupLocalPayload can
                // remove a partially written folder.
                awaitableSession.PayloadDirectoryPath = directoryPath;
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                var metadataAccessor = new LocalAecdmMetadataAccessor(document!, baseVersion, latestEpisode);

                var identityProvider = scope.ServiceProvider.GetService<IIdentityProvider>()!;
                // Metadata and the output folder are set on the session before any record is
                // written.
                session.SetMetadata(metadataAccessor, directoryPath!, identityProvider.GetElementGroupId());

                if (AECDMDebugModes.IsGenerateAECDMPayloadFailureEnabled())
                {
                    throw new InapplicableDataException("Test");
                }

                _logger.LogMessage($"Generating data file for {session} based on version {latestEpisode}");
                var proxy = new RevitProxy(document!);

                var createdElements = session?.Created;
                var updatedElements = session?.Updated;
                var deletedElements = session?.Deleted;
                _logger.LogMessage($"Expected changed elements (Adds {createdElements!.Count}, Updates {updatedElements!.Count}, Deletes {deletedElements!.Count})");

                var transmitterMetric = scope.ServiceProvider!.GetService<IExportMetrics>();
                var pipeline = scope.ServiceProvider!.GetService<AECDataConverterPipeline>();
                var producer = pipeline!.GetProducer<RevitElementProducer>()!;
                producer.BatchSize = 200;
                var composer = pipeline.GetComposer<JsonElementComposer>()!;

                var createdCnt = createdElements!.Count;
                var updatedCnt = updatedElements!.Count;
                // Created elements are traversed before updated ones, and each produced element is
                // composed to JSON and tagged "upsert". ToList forces the traversal and
                // composition now, before pipeline.Finish runs.
                var traversableCollection = createdElements.Concat(updatedElements);
                var toRetrieve = producer!.Traverse(traversableCollection).Select(e => ValueTuple.Create("upsert", (JToken)composer!.Compose(e))).ToList();
                IEnumerable<ValueTuple<string, JToken>> exportedObj = toRetrieve;
                // All deletions collapse into one "delete" record holding an "elementIds" property
                // with the ids sorted ascending; for example, three deleted elements give one
                // record with three ids.
                if (deletedElements!.Count > 0)
                {
                    var deletedProducer = pipeline.GetProducer<RevitPureIdProducer>();
                    var toDeleteElements = deletedProducer!.Traverse(deletedElements);
                    var idsJproperty = new JProperty(
                            "elementIds", // property name
                            toDeleteElements.Select(e => e.GetId()).Order()
                        );
                    var toDelObj = new[] { idsJproperty }
                        .Select(jObj => ValueTuple.Create("delete", (JToken)jObj));
                    exportedObj = exportedObj.Concat(toDelObj);
                }

                // The keys "created", "updated" and "deleted" are the same ones the
                // PostModelUpToDateStatusUpdate stage looks up.
                transmitterMetrics.LogNumber("created", createdCnt);
                transmitterMetrics.LogNumber("updated", updatedCnt);
                transmitterMetrics.LogNumber("deleted", deletedElements.Count);

                // Trigger validation to update metrics
                pipeline.Finish();

                // The upsert and delete records are written together with the pipeline's binary
                // store.
                session.WriteToResourceFiles(exportedObj, pipeline.Context.BinaryStore);
                // The analytics written with the payload carry export and transmitter metrics
                // only, with no session metrics.
                var metricsData = AssembleAnalysisData(transmitterMetric, transmitterMetrics.GetSessionMetrics(), sessionMetrics: null);
                session.WriteAnalytics(metricsData);

                // Skipped parameters and elements are logged verbosely only when the verbose
                // logging debug mode is on.
                transmitterMetric.LogSkippedParamtersAndElements(AECDMDebugModes.IsVerboseAECDMTransmitterLoggingEnabled() ? ExportMetricsVerbosity.Verbose : ExportMetricsVerbosity.Normal);
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as false, and the caller aborts the save.
                _logger.LogException("GeneratePayloadFile failed, error is ", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves to &lt;user data folder&gt;/AddinsData/AECDMTransmitter/&lt;model GUID&gt;.
        /// Payload version folders and analytics files live here, and CleanupLocalPayload removes
        /// it once it is empty.
        /// </summary>
        private static string GetModelDirectory(Document document)
        {
            var currentUsersDataFolderPath = document.Application.CurrentUsersDataFolderPath;
            var directoryPath = Path.Join(currentUsersDataFolderPath, "AddinsData", "AECDMTransmitter", document.GetCloudModelPath().GetModelGUID().ToString());
            return directoryPath;
        }

        /// <summary>
        /// Picks the aspect label for a known sub-session name and returns without logging for any
        /// other name. The shared tail records that sub-session's duration, sends the request, then
        /// resets AnalyticsData to "" so the next emission does not resend stale data.
        /// </summary>
        internal void EmitSkyscraperAnalytics(string sessionName)
        {
            if (sessionName == "UploadPayloadBackground")
            {
                Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.AspectName, "Upload AECDM (background)");
            }
            else if (sessionName == "UploadPayloadForeground")
            {
                Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.AspectName, "Upload AECDM (await)");
            }
            else if (sessionName == "GeneratePayload")
            {
                Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.AspectName, "Generate AECDM Payloads");
                // For generation, per-provider durations are serialized as a list of {"name",
                // "duration"} objects.
                var transmitterMetrics = SessionProvider.GetService<IExportMetrics>();
                var providerDurationList = transmitterMetrics!.ComponentProviderDuration.Select(
                    (provider) => new Dictionary<string, object>{ {"name", provider.Key}, {"duration", provider.Value}
                }).ToList();
                Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.AnalyticsData, JsonConvert.SerializeObject(providerDurationList, Formatting.None));
            }
            else if (sessionName == "RegisterCustomParameters")
            {
                Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.AspectName, "Register Custom Parameters");
            }
            else if (sessionName == "RetrieveParamDefinitions")
            {
                Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.AspectName, "Retrieve Custom Parameters");
            }
            else
            {
                return;
            }

            // Every known name reports its duration under the same GenerateAECDMPayloadTime facet.
            var genTime = MetricHelper.GetSubSessionMetricsDuration(sessionName);
            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.GenerateAECDMPayloadTime, genTime);

            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.BackgroundTask, "Sync With Central");
            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.SyncedWC, "true");
            Skyscraper.LogAnalyticsRequest();
            Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.AnalyticsData, "");
        }

        /// <summary>
        /// Blocks on the status lookup and never throws. A missing manager, a null result or any
        /// exception all yield Unknown with IsLegacyGroup false.
        /// </summary>
        private AecdmStatusResult GetAecdmStatus(IAecdmStatusManager aecdmStatusManager, string hubId, string projectId, string modelUrn, string region)
        {
            if (aecdmStatusManager == null)
            {
                return new AecdmStatusResult(EnableFCCOption.Unknown, false);
            }

            try
            {
                var result = Task.Run(async () =>
                    await aecdmStatusManager.GetAecdmStatusAsync(
                    hubId,
                    projectId,
                    modelUrn,
                    region).ConfigureAwait(false));
                return result.ConfigureAwait(false).GetAwaiter().GetResult() ?? new AecdmStatusResult(EnableFCCOption.Unknown, false);
            }
            catch (Exception e)
            {
                _logger.LogException("GetAecdmStatus failed in synchronous Revit callback.", e);
                return new AecdmStatusResult(EnableFCCOption.Unknown, false);
            }
        }

        /// <summary>
        /// A model qualifies only when the transmitter is not disabled, the model is in the cloud,
        /// the user is logged in and the model is not a central model. Its status must then be
        /// Enabled or Unknown, so a failed status lookup still lets the sync go ahead.
        /// </summary>
        private bool IsEnableSyncToAECDM(Document document)
        {
            bool isDocumentOutOfScope = AECDMDebugModes.IsDisableAECDMTransmitterEnabled();
            bool isDocumentInCloud = document.IsModelInCloud;
            bool isDocumentCentral = document.IsCentralModel;

            bool isUserLogin = AdWebServicesBase.GetInstance().IsLoggedIn();
            if (isDocumentOutOfScope || !isDocumentInCloud || !isUserLogin)
            {
                return false;
            }

            if (isDocumentCentral)
            {
                return false;
            }
            var urn = document.GetCloudModelUrn();
            var region = document.GetCloudModelPath().Region;
            var hubId = document.GetHubId();
            var projectId = document.GetProjectId();
            var aecdmStatusManager = GlobalProvider!.GetService<IAecdmStatusManager>();
            var aecdmStatusResult = GetAecdmStatus(aecdmStatusManager, hubId, projectId, urn, region);
            return aecdmStatusResult.Status == EnableFCCOption.Enabled || aecdmStatusResult.Status == EnableFCCOption.Unknown;
        }

        private static string GetRevitBuildLabel()
        {
            return DataStorageServices.AutoNameService.getCrsVersionString();
        }

        /// <summary>
        /// Gathers the extended services and build info, creates the UploadSession, and fills its
        /// Created, Updated and Deleted sets through out parameters before wrapping it in an
        /// AwaitableSession. No upload begins here.
        /// </summary>
        private static AwaitableSession StartUploadSession(
            ControlledApplication revitApp,
            RevitProxy revitProxy,
            DocumentReadyToSaveToCentralEventArgs readyEvent,
            ILogger logger,
            FormaActiveScenarioInfo? activeScenarioInfo,
            AecdmStatusResult? aecdmStatus)
        {
            // Start the session
            var cloudCnfProvider = revitApp.GetInternalExtendedApiService<ICloudConfigurationProvider>()!;
            var modelDataWriteService = revitApp.GetInternalExtendedApiService<IModelDataWriteService>()!;
            var revitBuildInfo = new RevitClientBuildInfo
            {
                RevitVersionNumber = revitApp.VersionNumber,
                RevitVersionBuild = revitApp.VersionBuild,
                RevitSubVersionNumber = revitApp.SubVersionNumber,
                RevitBuildLabel = GetRevitBuildLabel()
            };
            var session = new UploadSession(logger, cloudCnfProvider, modelDataWriteService, activeScenarioInfo, aecdmStatus, revitBuildInfo);

            // Find out the changed elements within this session
            revitProxy.GetChangedElements(readyEvent.LatestEpisodeGuid, out session!.Created, out session.Updated, out session.Deleted);

            // Upload Session
            var awaitableSession = new AwaitableSession
            {
                Session = session
            };
            return awaitableSession;
        }

        /// <summary>
        /// Always adds the nine fixed export-metric keys, and nests the transmitter and session
        /// dictionaries only when they are non-null. Each key is added once, so Add cannot hit a
        /// duplicate.
        /// </summary>
        private static Dictionary<string, object> AssembleAnalysisData(IExportMetrics metrics, IReadOnlyDictionary<string, object>? transmitterMetrics, IReadOnlyDictionary<string, object>? sessionMetrics)
        {
            var analytics = new Dictionary<string, object> { };
            analytics.Add("FrameworkVersion", metrics!.FrameworkVersion!);
            analytics.Add("PipelineVersion", metrics.PipelineVersion!);
            analytics.Add("ComponentProviderDuration", metrics.ComponentProviderDuration!);
            analytics.Add("ExportedElementCount", metrics.ExportedElementCount);
            analytics.Add("SkippedElementCount", metrics.SkippedElementCount);
            analytics.Add("ExportedParameterCount", metrics.ExportedParameterCount);
            analytics.Add("SkippedParameterCount", metrics.SkippedParameterCount);
            analytics.Add("ExportedUniqueBuiltinParameterCount", metrics.ExportedUniqueBuiltinParameterCount);
            analytics.Add("ExportedUniqueCustomerDefinedParameterCount", metrics.ExportedUniqueCustomerDefinedParameterCount);

            if (transmitterMetrics != null)
            {
                analytics.Add("TransmitterMetrics", transmitterMetrics);
            }

            if (sessionMetrics != null)
            {
                analytics.Add("SessionMetrics", sessionMetrics);
            }

            return analytics;
        }

        /// <summary>
        /// Collects custom parameter definitions from the changed elements, resolves what it can
        /// from the local cache and the precheck, registers the rest, and refreshes the cache.
        /// Returns true when there is nothing to do or a service is missing, and false only when an
        /// exception is thrown.
        /// </summary>
        private bool RegisterCustomParametersForChangedElements(HashSet<IElementProxy>? created, HashSet<IElementProxy>? updated, MetricHelper transmitterMetrics)
        {
            try
            {
                using var scope = SessionProvider!.CreateScope();

                var document = scope.ServiceProvider.GetService<Document>();
                var pipeline = scope.ServiceProvider.GetService<AECDataConverterPipeline>();
                var identityProvider = scope.ServiceProvider.GetService<IIdentityProvider>();
                var schemaRepo = GlobalProvider.GetService<ISchemaRepository>();
                var schemaClient = scope.ServiceProvider.GetService<ISchemaServiceClient>();
                var paramClient = scope.ServiceProvider.GetService<IParameterServiceClient>();
                var registerHelper = scope.ServiceProvider.GetService<RevitCustomParameterSchemaHelper>();
                var aecdmStatusManager =GlobalProvider!.GetService<IAecdmStatusManager>();
                var paramCache = _parameterCache;
                if (document == null || pipeline == null || identityProvider == null
                    || schemaRepo == null ||  registerHelper == null)
                {
                    _logger.LogMessage("Skip parameter registration due to missing services.");
                    return true;
                }
                // The hub id with every "b." removed is the account key; for example, "b.abc123"
                // becomes "abc123". An empty result skips registration.
                string accountId = document.GetHubId()?.Replace("b.", "");
                if (string.IsNullOrEmpty(accountId))
                {
                    _logger.LogMessage("Skip parameter registration due to empty accountId.");
                    return true;
                }

                IParameterUtilProxy parameterUtil = pipeline.Context.ParameterUtil;
                // Registration is skipped only when both the created and updated sets are null or
                // empty.
                if (created == null || created.Count == 0)
                {
                    if (updated == null || updated.Count == 0)
                    {
                        return true;
                    }
                }
                HashSet<APSParameterDefFailure> schemaRegisterFailures = new HashSet<APSParameterDefFailure>();

                // Find all changed parameters
                IDictionary<string, ParameterRegistrationInfo> toRegisterParamDefs;
                using (MetricHelper.WithMetricsSession("RetrieveParamDefinitions"))
                {
                    HashSet<RevitCustomParameterSchema>? paramCachedDefs = schemaRepo.CustomSchemaRepo as HashSet<RevitCustomParameterSchema>;
                    RevitProxy revitProxy = new RevitProxy(document);
                    // The union removes elements that appear in both sets, so each element is
                    // scanned once.
                    List<IElementProxy> changedElements = [.. created!.Union(updated!)];
                    // More than 1000 changed elements switches to the helper's whole-model
                    // preparation; for example, 1500 takes that path, while 800 are scanned one by
                    // one.
                    if (changedElements.Count > 1000)
                    {
                        toRegisterParamDefs = registerHelper.PrepareRegisterParamDefs(
                            revitProxy, parameterUtil, schemaRegisterFailures, paramCachedDefs, accountId);
                    }
                    else
                    {
                        var paramDefs = new Dictionary<string, ParameterRegistrationInfo>(13000);
                        foreach (var elem in changedElements)
                        {
                            var parameters = parameterUtil.GetExportedParameters(elem);
                            foreach (var param in parameters)
                            {
                                if (!param.IsBuiltInParameter())
                                {
                                    // Only non-built-in definitions are offered to TryAddParamDef,
                                    // which shares the failure set, the repository cache and the
                                    // result dictionary.
                                    registerHelper.TryAddParamDef(param.Definition, parameterUtil, schemaRegisterFailures, paramCachedDefs, paramDefs, accountId);
                                }
                            }
                        }
                        toRegisterParamDefs = paramDefs;
                    }
                    
                    var analyticsData = new Dictionary<string, int> { { "count", toRegisterParamDefs.Count } };
                    Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.AnalyticsData, JsonConvert.SerializeObject(analyticsData, Formatting.None));

                    _logger.LogMessage($"Prepared {toRegisterParamDefs.Count} custom parameter definitions from {changedElements.Count} changed elements.");
                }
                EmitSkyscraperAnalytics("RetrieveParamDefinitions");

                using (MetricHelper.WithMetricsSession("RegisterCustomParameters"))
                {
                    int existingCnt = 0;
                    int newCnt = 0;
                    int totalCnt = toRegisterParamDefs.Count;

                    // Apply cache before registration
                    if (paramCache != null && toRegisterParamDefs.Count > 0)
                    {
                        foreach (var paramDef  in toRegisterParamDefs.ToList())
                        {
                            string localParamSchemaId = paramDef.Key;
                            string typeIdOnRevit = paramDef.Value.RevitLocalParamTypeId;
                            if (paramCache.TryGetASRTypeIdByRevitTypeId(accountId, typeIdOnRevit, out var typeId) &&
                            paramCache.TryGetSchemaByASRTypeId(accountId, typeId, out var schemaObj))
                            {
                                schemaRepo.CustomSchemaRepo.Add(new RevitCustomParameterSchema(typeId, schemaObj));
                                parameterUtil.TypeIdInRevitToASRTypeId[typeIdOnRevit] = typeId;
                                toRegisterParamDefs.Remove(localParamSchemaId);
                            }
                        }
                    }

                    // The precheck runs on a pool thread and blocks until it is done, before the
                    // counts below are taken.
                    Task
                        .Run(async () => await registerHelper.PrecheckRegisteredParameters(parameterUtil, schemaRepo, schemaClient, toRegisterParamDefs, accountId))
                        .ConfigureAwait(false).GetAwaiter().GetResult();

                    // Add registered schemas to cache
                    if (paramCache != null)
                    {
                        foreach (var kvp in schemaRepo.CustomSchemaRepo)
                        {
                            paramCache.AddSchema(accountId, kvp.TypeId, kvp.Schema);
                        }
                        foreach (var kvp in parameterUtil.TypeIdInRevitToASRTypeId.ToList())
                        {
                            paramCache.AddMapping(accountId, kvp.Key, kvp.Value);
                        }
                    }

                    // Whatever remains after the cache pass and the precheck counts as new; for
                    // example, 10 prepared definitions with 3 left give existing 7 and new 3.
                    newCnt = toRegisterParamDefs.Count;
                    existingCnt = totalCnt - newCnt;
                    transmitterMetrics.LogNumber("Existing Custom Parameters Num", existingCnt);
                    transmitterMetrics.LogNumber("To-Register Custom Parameters Num", newCnt);

                    // Check if all parameters are registered already
                    if (toRegisterParamDefs.Count == 0)
                    {
                        return true;
                    }

                    // Invoke API to register the rest parameters
                    var status = Task.Run(async () =>
                    {
                        var aecdmStatus = await aecdmStatusManager.GetAecdmStatusAsync(
                        document.GetHubId(),
                        document.GetProjectId(),
                        document.GetCloudModelUrn(),
                        document.GetCloudModelPath().Region).ConfigureAwait(false);
                        // Failures reported by RegisterParameters are gathered in
                        // schemaRegisterFailures, which is logged and counted below.
                        bool registeredCustomParamsResult = await registerHelper.RegisterParameters(parameterUtil, schemaRepo, schemaRegisterFailures, toRegisterParamDefs, paramClient, accountId);
                        return registeredCustomParamsResult;
                    })
                    .ConfigureAwait(false).GetAwaiter().GetResult();

                    // Add newly registered schemas to cache
                    if (paramCache != null)
                    {
                        foreach (var kvp in schemaRepo.CustomSchemaRepo)
                        {
                            paramCache.AddSchema(accountId, kvp.TypeId, kvp.Schema);
                        }
                        foreach (var kvp in parameterUtil.TypeIdInRevitToASRTypeId.ToList())
                        {
                            paramCache.AddMapping(accountId, kvp.Key, kvp.Value);
                        }
                    }

                    // Log the failures
                    if (schemaRegisterFailures.Count > 0)
                    {
                        // Failures are grouped by code, so each code produces one log line listing
                        // its ids.
                        var groupFailureReason = schemaRegisterFailures.GroupBy(f => f.Code, f => f.Id);
                        foreach (var group in groupFailureReason)
                        {
                            _logger.LogMessage($"Following custom parameter schemas failed to register due to {group.Key}: {string.Join(',', group)}");
                        }
                    }

                    // "succeed" is new minus all recorded failures, including those from the
                    // preparation step; for example, 5 new with 1 failure gives 4 succeeded and 1
                    // failed.
                    var responseAnalytics = new Dictionary<string, int> { { "existing", existingCnt }, { "succeed", newCnt - schemaRegisterFailures.Count }, { "failed", schemaRegisterFailures.Count } };
                    Skyscraper.AddAnalyticsData(SkyscraperFacetConstants.AnalyticsData, JsonConvert.SerializeObject(responseAnalytics, Formatting.None));
                }
                EmitSkyscraperAnalytics("RegisterCustomParameters");
            }
            catch (Exception ex)
            {
                _logger.LogException("RegisterCustomParametersForChangedElements failed", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Guards the sync handlers, which throw ObjectDisposedException after Dispose.
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(AECDMTransmitter));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once. It clears the sessions without deleting their payload folders, disposes both
        /// service providers and drops the logger.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _sessions.Clear();
                SessionProvider?.Dispose();
                SessionProvider = null;
                GlobalProvider?.Dispose();
                GlobalProvider = null;
                _logger = null;
                _disposed = true;
            }
        }
    }
}
