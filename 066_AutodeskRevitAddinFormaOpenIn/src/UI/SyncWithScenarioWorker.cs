/*
 * Runs on a Revit external event to bring a cloud document's reference models in line with its
 * active Forma scenario. Execute first checks that the document has an ACC project id. It then
 * either hands the request to FormaScenarioOperationUtil with SyncImmediately set, or resolves the
 * scenario and syncs. updateCurrentScenraioInfo decides which scenario stays active and caches it
 * in m_scenario. syncWithScenario turns that scenario's models into ScenarioRefModelInfo entries
 * and passes them to SyncWithScenarioImpl, so the two must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Addin.FormaOpenIn.UI.SyncWithScenarioDetails;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.FormaData;
using Autodesk.Revit.UI;
using UserInterfaceUtility.Framework.APIHandlers;

namespace Autodesk.Revit.Addin.FormaOpenIn.UI
{
    /// <summary>
    /// As an IExternalEventWorker, Execute runs with the document given at construction, and
    /// GetName returns a fixed label.
    /// </summary>
    internal sealed class SyncWithScenarioWorker : IExternalEventWorker
    {
        private Document m_document = null;
        /// <summary>
        /// Set by updateCurrentScenraioInfo only while it is still null, so a worker that executes
        /// again reuses the scenario it already fetched.
        /// </summary>
        private Scenario m_scenario = null;
        private SyncWithScenarioData m_data = null;

        public SyncWithScenarioWorker(Document document, SyncWithScenarioData data)
        {
            m_document = document;
            // Copies only the two flags into a fresh object, so setting SyncImmediately later in
            // Execute does not change the caller's data.
            m_data = new SyncWithScenarioData { SyncImmediately = data.SyncImmediately, CheckDisconnect = data.CheckDisconnect };
        }

        public void Execute(UIApplication UIApp)
        {
            string docProjectId = "";
            try
            {
                // A document without an ACC project id throws InvalidObjectException here, which
                // ends the run before any scenario work.
                docProjectId = Util.GetACCProjectId(m_document);
            }
            catch (InvalidObjectException)
            {
                // Scenario is only for cloud models
                return;
            }
            if (m_data is null)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("SyncWithScenarioData is null for SyncWithScenarioWorker!", "Jordan Lee", "03/12/2026");
                return;
            }
            // With SyncImmediately false, this call does no syncing itself: it flips the flag on
            // its own copy, hands that copy to FormaScenarioOperationUtil and returns.
            if (!m_data.SyncImmediately)
            {
                m_data.SyncImmediately = true;
                FormaScenarioOperationUtil.SyncWithScenario(m_document, m_data);
                return;
            }

            // The sync below reads only m_scenario, which this call sets.
            updateCurrentScenraioInfo(docProjectId);
            syncWithScenario();
        }

        public string GetName()
        {
            return "SyncWithScenarioWorker";
        }

        private void updateCurrentScenraioInfo(string docProjectId)
        {
            var uiProvider = Autodesk.Revit.Addin.FormaOpenIn.Application.UIApp.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            // Without the Forma UI service nothing is resolved, m_scenario keeps its current value
            // and the sync works from that.
            if (uiProvider is null)
            {
                return;
            }
            ScenarioBasicInfo currentScenario = uiProvider.GetActiveScenario(m_document);
            string currentScenarioFileUrn = (currentScenario?.ScenarioFileUrn) ?? "";
            // Starts as true whenever disconnect checking is on and a scenario is active. It is
            // cleared only if that scenario is found among those managing this cloud model.
            bool shouldDisconnected = m_data.CheckDisconnect && !string.IsNullOrEmpty(currentScenarioFileUrn);
            // The lookup happens only for cloud models, so a non-cloud document with an active
            // scenario and CheckDisconnect set is disconnected below.
            if (m_document.IsModelInCloud && m_data.CheckDisconnect)
            {
                var scenariosOfRCM = uiProvider.GetScenariosOfRCM(docProjectId, m_document.GetCloudModelUrn());// it could be multiple scenarios, so we connect to the first one and rebind the scenario via uiProvider.GetScenario
                if (scenariosOfRCM.Count > 0)
                {
                    if (string.IsNullOrEmpty(currentScenarioFileUrn))
                    {
                        // no current active scenario, so we attach to the first one
                        var scenarioFileUrn = scenariosOfRCM[0].ScenarioFileUrn;
                        if (!string.IsNullOrEmpty(scenarioFileUrn))
                        {
                            currentScenarioFileUrn = scenarioFileUrn;
                            uiProvider.SetActiveScenario(m_document, new ScenarioBasicInfo
                            {
                                ScenarioFileUrn = scenarioFileUrn,
                                ScenarioId = scenariosOfRCM[0].ScenarioId,
                                HubId = Util.GetACCHubId(m_document),
                                ProjectId = Util.GetACCProjectId(m_document),
                                ScenarioFolderUrn = m_document.GetCloudFolderId()
                            });
                        }
                    }
                    else
                    {
                        // there is an active scenario, keep it active if the scenario manages this model
                        foreach (var r in scenariosOfRCM)
                        {
                            // Example: with active scenario A and this model's scenarios [B, A], A
                            // stays active. With only [B], A is disconnected and its URN cleared.
                            if (r.ScenarioFileUrn == currentScenarioFileUrn)
                            {
                                shouldDisconnected = false;
                                break;
                            }
                        }
                    }
                }
            }
            if (shouldDisconnected)
            {
                // Clearing the URN also skips the fetch below, so unless m_scenario was already
                // set, the sync gets no models.
                uiProvider.SetActiveScenario(m_document, null); // disconnet from active scenario
                currentScenarioFileUrn = ""; // since we are disconnecting from the scenario
            }
            // get latest scenario information from cache
            if (m_scenario is null && !string.IsNullOrEmpty(currentScenarioFileUrn))
            {
                // Fetched only when nothing is cached yet and a scenario URN is still set.
                m_scenario = uiProvider.GetScenario(docProjectId, currentScenarioFileUrn); // attached to current project scenario
            }
        }

        private void syncWithScenario()
        {
            // convert the scenario info to what SyncWithScenarioImpl can accept ans sync the scenario with Revit.
            List<ScenarioRefModelInfo> infoList = new List<ScenarioRefModelInfo>();
            // With no scenario or no model list, infoList stays empty and SyncWithScenarioImpl
            // still runs with it.
            if (m_scenario?.Models != null)
            {
                var currentModelUrn = m_document.GetCloudModelUrn();

                // Sorting the bool in descending order puts models with tiled representations
                // first. OrderByDescending is stable, so the rest keep their scenario order. Null
                // entries and the document's own cloud model are skipped.
                foreach (var sm in m_scenario.Models.OrderByDescending(IsTerrainModel))
                {
                    if (sm is null || sm.FileUrn == currentModelUrn)
                    {
                        continue;
                    }
                    // MTN (Earthworks) has a Terrain model
                    // MMT has no Terrain
                    Transform initialTransform = Transform.Identity;
                    // The geo scales stay 0 unless the geolocation call sets them. Any exception
                    // while computing the transform falls back to identity, so the model is still
                    // listed.
                    double geoScale = 0.0;
                    double geoScaleZ = 0.0;
                    try
                    {
                        if (sm.Geolocation.ValueKind != System.Text.Json.JsonValueKind.Null && sm.Geolocation.ValueKind != System.Text.Json.JsonValueKind.Undefined)
                        {
                            initialTransform = Util.GetGeoLocationTransform(m_document, sm.Geolocation, out geoScale, out geoScaleZ);
                        }
                        else
                        {
                            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo("Geolocation not set properly in the model!", "Jordan Lee", "12/11/2025");
                        }
                    }
                    catch (Exception)
                    {
                        initialTransform = Transform.Identity;
                    }
                    // A Revit-authored model becomes a single RVT entry with no data source and
                    // default geo scales, whatever its representations are.
                    if (isRevitModel(sm))
                    {
                        ScenarioRefModelInfo h = new ScenarioRefModelInfo
                        {
                            ScenarioModelId = sm.Id,
                            ScenarioModelVersion = sm.Revision,
                            ScenarioModelType = "Building",
                            DataSource = "",
                            DisplayName = sm.Name,
                            ModelUrn = sm.FileUrn,
                            ProjectId = sm.ProjectId,
                            Format = RefModelFormat.RVT,
                            IsDrawable = true,
                            AutoUpdate = true,
                            InitialTransform = initialTransform
                        };
                        infoList.Add(h);
                    }
                    else
                    {
                        if (sm.Representations is null)
                        {
                            continue;
                        }
                        // Both services are looked up for each model. Either may be null; the null
                        // checks below only skip the caching steps.
                        var uiProvider = m_document.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                        var cacheProvider = m_document.Application.GetInternalExtendedApiService<IFormaDataModelSpaceCacheProvider>();
                        List<ScenarioRepresentation> scenarioRepresentations = new List<ScenarioRepresentation>();
                        foreach (var rep in sm.Representations)
                        {
                            if (rep is null)
                            {
                                continue;
                            }
                            string transformLocation = rep.Location;
                            bool hasTiledRepresentation = false;
                            bool canBeChanged = true;
                            // Each representation becomes its own entry unless its format parses
                            // as Ignore.
                            var representationFormat = Util.ParseRepresentationFormat(rep);
                            // Sync only anything drawable
                            if (representationFormat == RefModelFormat.Ignore)
                            {
                                continue;
                            }
                            if (representationFormat == RefModelFormat.SVF)
                            {
                                if (!Util.IsValidHttpUrl(transformLocation))
                                {
                                    // A relative location is resolved against the Forma base host
                                    // using standard URI rules, so a path starting with a slash
                                    // replaces any path the host carries.
                                    transformLocation = new Uri(new Uri(uiProvider.GetFormaBaseHost()), transformLocation).ToString();
                                }
                                // When tiles exist, the first tile's location replaces the
                                // representation's own as the data source and cache key. A null
                                // first tile gives an empty string.
                                hasTiledRepresentation = (rep.Tiles != null && rep.Tiles.Count > 0);
                                // by default we try to use the bundle node instead of the tiled representation
                                if (hasTiledRepresentation)
                                {
                                    // uses first tile bundle for transform
                                    transformLocation = rep.Tiles[0]?.Location ?? "";
                                }
                                scenarioRepresentations.Add(rep);
                                // Terrain without tiles goes into the cached representations but
                                // gets no entry of its own. Tiled terrain is listed like any other
                                // SVF.
                                if (rep.Name.ToLower().StartsWith("terrain") && !hasTiledRepresentation)
                                {
                                    continue;
                                }
                            }
                            else if (representationFormat == RefModelFormat.Parcel || representationFormat == RefModelFormat.Road)
                            {
                                if (!Util.IsValidHttpUrl(transformLocation))
                                {
                                    transformLocation = new Uri(new Uri(uiProvider.GetFormaBaseHost()), transformLocation).ToString();
                                }
                                scenarioRepresentations.Add(rep);
                            }
                            else
                            {
                                // we can ignore other types (metadata, etc)
                                canBeChanged = false;
                            }

                            // TiledRepresentation is set only for SVF representations with tiles.
                            // GeoScale values are carried here but not on RVT entries.
                            ScenarioRefModelInfo h = new ScenarioRefModelInfo
                            {
                                ScenarioModelId = sm.Id,
                                ScenarioModelVersion = sm.Revision,
                                ScenarioModelType = rep.Name,
                                DataSource = transformLocation,
                                DisplayName = sm.Name,
                                ModelUrn = sm.FileUrn,
                                ProjectId = sm.ProjectId,
                                Attributions = sm.Attributions,
                                Format = representationFormat,
                                IsDrawable = canBeChanged,
                                AutoUpdate = true,
                                TiledRepresentation = hasTiledRepresentation ? rep : null,
                                InitialTransform = initialTransform,
                                GeoScale = geoScale,
                                GeoScaleZ = geoScaleZ
                            };
                            infoList.Add(h);
                            if (cacheProvider is not null)
                            {
                                // The transform is stored under the same string used as
                                // DataSource, so any later lookup must use that exact location.
                                cacheProvider.SetTransform(transformLocation, initialTransform);
                            }
                        }
                        // Only representations with SVF, Parcel or Road format, untiled terrain
                        // included, are cached for the model.
                        if (uiProvider is not null)
                        {
                            // store representation information so it is not needed to do peek again
                            uiProvider.SetUpCacheForScenarioModelRepresentations(m_document, sm.Id, scenarioRepresentations);
                        }
                    }
                }
            }

            SyncWithScenarioImpl impl = new SyncWithScenarioImpl(m_document);
            // Runs even with an empty list, for example after a disconnect when no scenario was
            // cached.
            impl.DoSyncWithScenario(infoList);
        }

        private bool isRevitModel(ScenarioModel model)
        {
            // The prefix match ignores case, so an engine named REVIT or Revit Cloud counts; a
            // null or empty engine does not.
            return model is not null && !string.IsNullOrEmpty(model.AuthoringEngine) &&
                                        model.AuthoringEngine.ToLower().StartsWith("revit");
        }

        private static bool IsTerrainModel(ScenarioModel model)
        {
            if (model?.Representations is not null)
            {
                // A model counts as terrain if any representation has at least one tile.
                // Representation names are not checked here.
                return model.Representations.Any(rep => rep?.Tiles is not null && rep.Tiles.Count > 0);
            }
            return false;
        }
    }
}
