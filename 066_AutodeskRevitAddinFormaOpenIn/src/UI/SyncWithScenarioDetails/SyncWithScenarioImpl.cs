/*
 * Reconciles the scenario reference models in a Revit document with a desired list. GLB and
 * Parcel/Road JSON models are kept as external data types, models of Unknown format get
 * non-drawable placeholder records, and RVT models are kept as Revit links. DoSyncWithScenario
 * indexes the current records and links by scenario model id and diffs them against the desired
 * list into create, reload and remove sets. It reloads changed RVT links first, then runs
 * removals, additions and updates inside one transaction group that is assimilated into a single
 * undo step. Every helper works on the document passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.Addin.FormaOpenIn.Properties;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.SketchSelection;
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.Oui.ScenarioMicroApps;
using Autodesk.Weave.Wpf.Enums;

namespace Autodesk.Revit.Addin.FormaOpenIn.UI.SyncWithScenarioDetails
{
    /// <summary>
    /// Implements the logic to synchronize the Revit document's Scenario-linked models (GLB, Esri, RVT)
    /// with the desired set of Scenario models provided from the Scenario side.
    /// </summary>
    internal sealed class SyncWithScenarioImpl
    {
        /// <summary>
        /// The document every step reads and edits. When it is null, DoSyncWithScenario returns
        /// before doing anything.
        /// </summary>
        private Document m_document;
        private const double Tolerance = 1e-6;

        /// <summary>Server id for OPEN-IN external data types.</summary>
        private static readonly Guid FormaDataTypeServerId = new Guid("AA7D64A4-2C60-4F24-B7D3-5E4A9A1F3A10");

        /// <summary>
        /// Only stores the document; nothing is read or validated until DoSyncWithScenario runs.
        /// </summary>
        public SyncWithScenarioImpl(Document document)
        {
            m_document = document;
        }

        /// <summary>
        /// Parcel and Road are the JSON formats that go through the same external-data-type path as
        /// GLB. Every other format returns false here.
        /// </summary>
        private bool SupportedJsonFormat(RefModelFormat format)
        {
            return format == RefModelFormat.Parcel || format == RefModelFormat.Road;
        }

        /// <summary>
        /// Reconciles the Revit document with the desired Scenario models using a diff approach:
        /// models in both (version changed) → delete + recreate; models in desired only → create; models in revit only → remove; models in both (version same) → leave as is.
        /// </summary>
        public void DoSyncWithScenario(IEnumerable<ScenarioRefModelInfo> desiredModels)
        {
            // With no document there is nothing to diff, so the sync is a no-op, not an error.
            if (m_document == null)
            {
                return;
            }

            // Gathers every external data type registered under FormaDataTypeServerId and re-keys
            // it by the scenario model id stored in its properties. Records with no properties or
            // no ScenarioModelId entry are skipped, so this sync never updates or removes them. If
            // two records share an id, the later one in enumeration order replaces the earlier
            // one.
            IDictionary<ElementId, ExternalDataType> formaDataModels =
                ExternalDataTypeManager.GetExternalDataTypes(m_document, FormaDataTypeServerId);
            var currentFormaDataModels = new Dictionary<string, (ElementId, ExternalDataType)>();

            foreach (KeyValuePair<ElementId, ExternalDataType> kvp in formaDataModels)
            {
                IDictionary<string, string> existingProperties = kvp.Value.GetPropertiesInformation();
                if (existingProperties == null)
                {
                    continue;
                }

                if (existingProperties.TryGetValue(LinkProperties.ScenarioModelId.ToString(), out var modelId))
                {
                    currentFormaDataModels[modelId] = (kvp.Key, kvp.Value);
                }
            }

            // Current RVT links are keyed by the same scenario model id, so they can be diffed the
            // same way as the external data types.
            IDictionary<string, RevitLinkType> scenarioRvtLinks = GetScenarioRvtLinks();

            // The desired sequence is materialized once because the filters below enumerate it
            // several times.
            List<ScenarioRefModelInfo> desiredList = desiredModels.ToList();
            
            // The partition is by format. A model whose format is neither GLB, Parcel, Road, RVT
            // nor Unknown falls into no list. Its id then counts as not desired, so a drawable
            // record with that id is removed below.
            var desiredGLBModels = desiredList.Where(m => m.Format == RefModelFormat.GLB ||
                                                          SupportedJsonFormat(m.Format)).ToList();
            var desiredRVTModels = desiredList.Where(m => m.Format == RefModelFormat.RVT).ToList();
            var unSupportedModels = desiredList.Where(m => m.Format == RefModelFormat.Unknown).ToList();

            var desiredGLBORJsonModelIds = new HashSet<string>(desiredGLBModels.Select(m => m.ScenarioModelId));
            var desiredRVTModelIds = new HashSet<string>(desiredRVTModels.Select(m => m.ScenarioModelId));
            var unsupportedModelIds = new HashSet<string>(unSupportedModels.Select(m => m.ScenarioModelId));
            
            // Creation only happens when no record, drawable or placeholder, has the id. A
            // placeholder whose id is now desired as GLB or JSON goes to the reload list instead.
            var toCreateGLBOrJsonModels = desiredGLBModels.Where(m => !currentFormaDataModels.ContainsKey(m.ScenarioModelId)).ToList();
            // Reloads run in descending order of the mapped SupportedDataType value, so higher
            // enum values are processed first.
            var toReloadGLBOrJsonModels = desiredGLBModels.Where(m =>
                    currentFormaDataModels.ContainsKey(m.ScenarioModelId)
                    && NeedsUpdate(currentFormaDataModels[m.ScenarioModelId].Item2, m))
                .OrderByDescending(m => ScenarioModelTypes.ToScenarioModelType(m.ScenarioModelType))
                .ToList();

            // A placeholder is created only on the first sync that reports the id as unsupported.
            // Later syncs find the existing record and leave it alone.
            var toCreateUnSupportedModels = unSupportedModels.Where(m => !currentFormaDataModels.ContainsKey(m.ScenarioModelId)).ToList();
        
            // A drawable record is removed when its id is desired neither as GLB/JSON nor as
            // unsupported. Example: current drawable ids {A, B}, desired GLB ids {A}, unsupported
            // ids {} gives B to remove.
            List<(ElementId, ExternalDataType)> glbModelsToRemove = currentFormaDataModels
                .Where(kvp => !desiredGLBORJsonModelIds.Contains(kvp.Key) &&
                              !unsupportedModelIds.Contains(kvp.Key) &&
                              kvp.Value.Item2.IsDrawable)
                .Select(kvp => kvp.Value).ToList();
            
            // Non-drawable records are the placeholders made for unsupported models. A placeholder
            // is removed once its id is no longer reported as unsupported; one whose id is now
            // desired as GLB/JSON is kept and updated through the reload list instead.
            List<(ElementId, ExternalDataType)> unsupportedModelsToRemove = currentFormaDataModels
                .Where(kvp => !unsupportedModelIds.Contains(kvp.Key) && !desiredGLBORJsonModelIds.Contains(kvp.Key) &&
                              !kvp.Value.Item2.IsDrawable)
                .Select(kvp => kvp.Value).ToList();

            // An RVT link is created when no scenario link carries the id, checked for an update
            // when one does, and removed when the current link's id is not desired as RVT.
            var rvtModelsToCreate = desiredRVTModels.Where(m => !scenarioRvtLinks.ContainsKey(m.ScenarioModelId)).ToList();
            var rvtModelsToUpdate = desiredRVTModels.Where(m =>
                    scenarioRvtLinks.ContainsKey(m.ScenarioModelId)
                    && NeedsRvtUpdate(scenarioRvtLinks[m.ScenarioModelId], m))
                .ToList();
            var rvtModelsToRemove = scenarioRvtLinks
                .Where(kvp => !desiredRVTModelIds.Contains(kvp.Key)).Select(kvp => kvp.Value).ToList();

            // This debug flag picks how undesired RVT links go. When it is off, they are detached
            // by stripping their scenario metadata. When it is on, they are deleted.
            bool disableLinkReloadOnDisconnect = Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("DisableLinkReloadOnDisconnect");
            
            // When none of the eight sets has work, the method returns before opening a
            // transaction group or showing the unsupported-model dialog.
            bool needsSync = toCreateGLBOrJsonModels.Any() || toReloadGLBOrJsonModels.Any() || toCreateUnSupportedModels.Any() ||
                             glbModelsToRemove.Any() || unsupportedModelsToRemove.Any() ||
                             rvtModelsToCreate.Any() || rvtModelsToUpdate.Any() || rvtModelsToRemove.Any();
            if (!needsSync)
            {
                return;
            }

            // reload scenario links before making any changes to the scenario reference models.
            foreach (ScenarioRefModelInfo updatedModel in rvtModelsToUpdate)
            {
                // Links are reloaded outside the transaction group and before any edit. A failed
                // reload is only logged, and the transform step later in the group still runs for
                // that model.
                if (scenarioRvtLinks.TryGetValue(updatedModel.ScenarioModelId, out RevitLinkType link))
                {
                    try
                    {
                        link.ReloadForScenarioSync();
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged as a debug warning and not rethrown, so one bad
                        // link does not stop the sync.
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                            $"Reload Revit link fails during sync with Scenario with message: {ex.Message} !", "Jordan Lee");
                    }
                }
            }

            // The group collects the separate transactions opened by the helpers. Assimilate at
            // the end merges them into one undo entry named by the resource string.
            using (TransactionGroup group = new TransactionGroup(m_document, Resource.String_Sync_Scenario_Reference_Models))
            {
                group.Start();

                // Process removals
                foreach ((ElementId, ExternalDataType) unsupportedModel in unsupportedModelsToRemove)
                {
                    // Placeholders are removed without clearing a representation cache, unlike the
                    // drawable removals below.
                    ExternalDataTypeManager.RemoveLinkType(m_document, unsupportedModel.Item1);
                }
                foreach ((ElementId, ExternalDataType) modelToRemove in glbModelsToRemove)
                {
                    ExternalDataTypeManager.RemoveLinkType(m_document, modelToRemove.Item1);
                    // The cache is cleared after the removal, using the scenario model id still
                    // held by the removed record's properties.
                    ClearRepresentationsForExternalDataType(modelToRemove.Item2);
                }
                // In the default path the link stays in the model but loses its scenario keys.
                // GetScenarioRvtLinks then no longer returns it, so later syncs will not touch it
                // again.
                if (!disableLinkReloadOnDisconnect)
                {
                    foreach (RevitLinkType link in rvtModelsToRemove)
                    {
                        ReloadScenarioRvtReferenceModel(link);
                    }
                }
                else
                {
                    foreach (RevitLinkType link in rvtModelsToRemove)
                    {
                        RemoveScenarioRvtReferenceModel(link);
                    }
                }
                
                // Process additions
                CreateLinkModels(toCreateGLBOrJsonModels);
                // The dialog appears only when new placeholders are created in this sync. It is
                // modal and shows while the transaction group is still open.
                if (toCreateUnSupportedModels.Count > 0)
                {
                    CreateLinkModels(toCreateUnSupportedModels, true);
                    var message = new AMessageDialog(
                        Resource.String_Unsupported_Model_Type_Title,
                        Resource.String_Unsupported_Model_Type_Info,
                        WeaveIconName.CommonErrorFilled);
                    message.ShowDialog();
                }
                foreach (var newModel in rvtModelsToCreate)
                {
                    CreateRvtLinkInternal(newModel);
                }

                // Process updates
                foreach (ScenarioRefModelInfo updatedModel in toReloadGLBOrJsonModels)
                {
                    // Indexing is valid here because the reload list was built only from ids that
                    // are present in currentFormaDataModels.
                    var current = currentFormaDataModels[updatedModel.ScenarioModelId];
                    UpdateExternalDataType(current.Item1, current.Item2, updatedModel);
                }

                foreach (ScenarioRefModelInfo updatedModel in rvtModelsToUpdate)
                {
                    if (scenarioRvtLinks.TryGetValue(updatedModel.ScenarioModelId, out RevitLinkType linkType))
                    {
                        // Only the first link instance of this type is repositioned. Any further
                        // instances of the same type keep their placement.
                        var collector = new FilteredElementCollector(m_document);
                        collector.OfClass(typeof(RevitLinkInstance));
                        RevitLinkInstance rvtLinkInstance = collector.Cast<RevitLinkInstance>().FirstOrDefault(link => link.GetTypeId() == linkType.Id);
                        if (rvtLinkInstance != null)
                        {
                            // Shared link origin vs project: same correction as in CreateRvtLinkInternal.
                            Transform sharedCoordinatesTransform = Util.GetLinkInternalToSharedTransform(rvtLinkInstance);
                            // The desired placement is the scenario transform applied on top of
                            // the link's internal-to-shared correction. A missing InitialTransform
                            // becomes identity, which leaves only the shared-coordinates
                            // correction.
                            Transform desiredLinkPlacementTransform =
                                (updatedModel.InitialTransform ?? Transform.Identity).Multiply(sharedCoordinatesTransform);

                            Transform existingTransform = rvtLinkInstance.GetTransform();
                            // Moves are incremental, so the current placement is undone with its
                            // inverse before the target is applied. Example: an existing
                            // translation of (10,0,0) and a desired one of (3,0,0) give a move by
                            // (-10,0,0) and then by (3,0,0).
                            if (!Util.TransformsAreEqual(existingTransform, desiredLinkPlacementTransform))
                            {
                                Transform inverseOfCurrent = existingTransform.Inverse;
                                using (Transaction transaction1 = new Transaction(m_document, "Update RVT Link Transform"))
                                {
                                    transaction1.Start();
                                    ApplyTransformToLinkInstance(rvtLinkInstance, inverseOfCurrent);
                                    // When the target is identity, undoing the current placement
                                    // already gives the result, so the second move is skipped.
                                    if (!desiredLinkPlacementTransform.IsIdentity)
                                    {
                                        ApplyTransformToLinkInstance(rvtLinkInstance, desiredLinkPlacementTransform);
                                    }
                                    transaction1.Commit();
                                }
                            }
                        }
                    }
                }

                // Views are refreshed before Assimilate, so the redraw belongs to the same grouped
                // operation.
                ExternalDataManagerUtils.UpdateAllViews(m_document);
                group.Assimilate();
            }
        }

        /// <summary>
        /// Each model is added as a link and then pinned in its own transaction. Attribution
        /// parameters are written only for supported models. A model whose added element cannot be
        /// found is left unpinned, and the loop continues with the next one.
        /// </summary>
        private void CreateLinkModels(IEnumerable<ScenarioRefModelInfo> models, bool isUnsupported = false)
        {
            foreach (var modelInfo in models)
            {
                // The isUnsupported flag picks between a bare non-drawable placeholder and a fully
                // populated data type.
                ExternalDataType dataType = isUnsupported ? CreateTmpUnsupportedDataType(modelInfo) : CreateExternalDataType(modelInfo);
                ElementId typeId = ExternalDataTypeManager.AddLink(m_document, dataType);
                Element element = m_document.GetElement(typeId);
                if (element != null)
                {
                    // Pin the DirectShape and apply attribution to it.
                    using (Transaction transaction = new Transaction(m_document, "Internal Pin"))
                    {
                        transaction.Start();
                        element.Pinned = true;
                        // An empty or null attribution string is skipped. If the converter returns
                        // null, the element is pinned but gets no parameters.
                        if (!isUnsupported && !string.IsNullOrEmpty(modelInfo.Attributions))
                        {
                            var dict = Utilities.ConvertAttributionParameters(modelInfo.Attributions);
                            if (dict != null)
                            {
                                var directShape = element as DirectShape;
                                foreach (var kvp in dict)
                                {
                                    // Each dictionary key becomes the id of the parameter, and
                                    // each value is stored as a string parameter value on the
                                    // DirectShape.
                                    directShape.AddParam(new ElementId(kvp.Key), new StringParameterValue(kvp.Value));
                                }
                            }
                        }

                        transaction.Commit();
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds a placeholder that holds only the id and type keys. IsDrawable false is what
        /// later marks it as a placeholder when the diff sorts removals. AutoUpdate is off, and
        /// each call gets a fresh Guid.
        /// </summary>
        private ExternalDataType CreateTmpUnsupportedDataType(ScenarioRefModelInfo modelInfo)
        {
            var transformValues = new Dictionary<string, string>
            {
                [LinkProperties.ItemId.ToString()] = modelInfo.ScenarioModelId,
                [LinkProperties.ScenarioModelId.ToString()] = modelInfo.ScenarioModelId,
                [LinkProperties.ScenarioModelType.ToString()] = modelInfo.ScenarioModelType
            };
            var dataType = new ExternalDataType(Guid.NewGuid(), FormaDataTypeServerId, transformValues) {DisplayName = modelInfo.DisplayName, IsDrawable = false, AutoUpdate = false};
            return dataType;
        }

        /// <summary>
        /// Optional properties are written only when present: the version when it is non-empty, and
        /// GeoScale or GeoScaleZ only when they are above zero. Invariant culture keeps the decimal
        /// point fixed, so 0.5 is always stored as "0.5". The tiled representation is stored as
        /// JSON.
        /// </summary>
        private ExternalDataType CreateExternalDataType(ScenarioRefModelInfo modelInfo)
        {
            var transformValues = new Dictionary<string, string>
            {
                [LinkProperties.ItemId.ToString()] = modelInfo.ScenarioModelId,
                [LinkProperties.ScenarioModelId.ToString()] = modelInfo.ScenarioModelId,
                [LinkProperties.ScenarioModelType.ToString()] = modelInfo.ScenarioModelType,
            };
            if (!string.IsNullOrEmpty(modelInfo.ScenarioModelVersion))
            {
                transformValues[LinkProperties.ScenarioModelVersion.ToString()] =
                    modelInfo.ScenarioModelVersion;
            }
            Transform transform = modelInfo.InitialTransform ?? Transform.Identity;
            transformValues[LinkProperties.StoredTransform.ToString()] = Util.SerializeTransform(transform);
            if (modelInfo.GeoScale > 0)
            {
                transformValues[LinkProperties.GeoScale.ToString()] = modelInfo.GeoScale.ToString(CultureInfo.InvariantCulture);
            }

            if (modelInfo.GeoScaleZ > 0)
            {
                transformValues[LinkProperties.GeoScaleZ.ToString()] = modelInfo.GeoScaleZ.ToString(CultureInfo.InvariantCulture);
            }

            if (modelInfo.TiledRepresentation != null)
            {
                transformValues[LinkProperties.TiledRepresentation.ToString()] =
                    System.Text.Json.JsonSerializer.Serialize(modelInfo.TiledRepresentation);
            }

            // DisplayName falls back to the same default text that UpdateExternalDataType uses, so
            // a model without a name is labelled alike on create and update.
            var dataType = new ExternalDataType(Guid.NewGuid(), FormaDataTypeServerId, transformValues)
            {
                DataSource = modelInfo.DataSource,
                DisplayName = modelInfo.DisplayName ?? "Scenario Reference Model",
                IsDrawable = modelInfo.IsDrawable,
                AutoUpdate = modelInfo.AutoUpdate
            };

            // The transform is stored twice: serialized under StoredTransform, and set here as the
            // initial transform. Both come from the same value, identity when the model has none.
            dataType.SetInitialTransform(transform);
            
            return dataType;
        }
        
        /// <summary>
        /// Clears cached scene geometry for a GLB/JSON scenario reference model so the next load fetches fresh data
        /// from the cloud instead of replaying the on-disk JSON cache.
        /// </summary>
        /// <param name="edt">The ExternalDataType that was just removed from the document.</param>
        private void ClearRepresentationsForExternalDataType(ExternalDataType edt)
        {
            // A null record or a record without a scenario model id leaves the cache as it is.
            if (edt == null) return;
            
            try
            {
                string scenarioModelId = edt.GetProperty(LinkProperties.ScenarioModelId.ToString());
                if (string.IsNullOrEmpty(scenarioModelId))
                {
                    return;
                }
                
                // When the provider service is absent, nothing is cleared. Any exception is logged
                // and swallowed, so the removal loop in DoSyncWithScenario carries on.
                IFormaConnectedUIProvider provider = m_document.Application.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                provider?.RemoveCacheForScenarioModelRepresentations(m_document, scenarioModelId);
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                    $"ClearRepresentationsForExternalDataType failed: {ex.Message}", "Casey Park");
            }
        }

        /// <summary>
        /// The checks run in order and the first one that holds returns true: version, data source,
        /// display name, stored model type, then each DirectShape instance transform. Only a record
        /// that passes all of them, including having no instance whose transform differs, returns
        /// false.
        /// </summary>
        private bool NeedsUpdate(ExternalDataType current, ScenarioRefModelInfo desired)
        {
            IDictionary<string, string> properties = current.GetPropertiesInformation();

            if (HasVersionChanged(properties, desired.ScenarioModelVersion))
            {
                return true;
            }

            // These are plain inequality checks. A desired DisplayName of null therefore differs
            // from the stored default name and reports an update.
            if (current.DataSource != desired.DataSource)
            {
                return true;
            }
            if (current.DisplayName != desired.DisplayName)
            {
                return true;
            }
            // 'OSCAR Update' changes the model type but keeps the same id.
            // When the type changes the cached tiled representation must be refreshed, so force a full reload.
            string modelTypePropertyKey = LinkProperties.ScenarioModelType.ToString();
            // Models whose stored type maps to Terrain (tiled) or to no known type are reported as
            // needing an update on every sync, whatever their version.
            if (properties.TryGetValue(modelTypePropertyKey, out string currentModelType))
            {
                SupportedDataType currentType = ScenarioModelTypes.ToScenarioModelType(currentModelType);
                if (currentType == SupportedDataType.Terrain ||
                    currentType == SupportedDataType.None)
                {
                    return true;
                }
            }

            // Compare current transform with desired one. If the sync provides a new transform,
            // we want to sync it anyway by marking the model as needing an update.
            Transform desiredTransform = desired.InitialTransform ?? Transform.Identity;

            // Only DirectShape instances are compared. When there are no instances, this stage
            // cannot force an update.
            ISet<ElementId> typeInstances = ExternalDataTypeManager.GetInstancesOfExternalDataType(
                m_document, current);
            foreach (ElementId currentId in typeInstances)
            {
                Element currentElement = m_document.GetElement(currentId);
                var ds = currentElement as DirectShape;;
                if (ds != null)
                {
                    Transform currentTransform = ds.GetDirectContextTransform();
                    if (!Util.TransformsAreEqual(currentTransform, desiredTransform))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// needsReload is taken before DataSource is overwritten, so ReloadLink learns whether the
        /// source itself changed. The version and scale properties are written only when the new
        /// info supplies them, and earlier values stay otherwise. The stored transform is always
        /// overwritten.
        /// </summary>
        private void UpdateExternalDataType(ElementId typeId, ExternalDataType current, ScenarioRefModelInfo newInfo)
        {
            bool needsReload = current.DataSource != newInfo.DataSource;
            // Update external data type properties.
            current.DataSource = newInfo.DataSource;
            current.DisplayName = newInfo.DisplayName ?? "Scenario Reference Model";
            current.IsDrawable = newInfo.IsDrawable;
            current.AutoUpdate = newInfo.AutoUpdate;
            
            if (!string.IsNullOrEmpty(newInfo.ScenarioModelVersion))
            {
                current.SetProperty(
                    LinkProperties.ScenarioModelVersion.ToString(),
                    newInfo.ScenarioModelVersion);
            }

            if (newInfo.GeoScale > 0)
            {
                current.SetProperty(LinkProperties.GeoScale.ToString(), newInfo.GeoScale.ToString(CultureInfo.InvariantCulture));
            }
            if (newInfo.GeoScaleZ > 0)
            {
                current.SetProperty(LinkProperties.GeoScaleZ.ToString(), newInfo.GeoScaleZ.ToString(CultureInfo.InvariantCulture));
            }
            
            Transform transform = newInfo.InitialTransform ?? Transform.Identity;
            current.SetProperty(LinkProperties.StoredTransform.ToString(), Util.SerializeTransform(transform));

            // Reload and update the type to make changes effective.
            ExternalDataTypeManager.ReloadLink(m_document, typeId, needsReload);
            // The edited type object is pushed back into the link after the reload, so the new
            // properties are attached to the reloaded link.
            ExternalDataTypeManager.UpdateExternalDataTypeForLink(m_document, typeId, current);

            // The DirectShape instances are set absolutely to the new transform, identity when
            // none is given. Unlike the RVT path, no inverse step is needed.
            using (Transaction transaction2 = new Transaction(m_document, "Reset GLB Transform"))
            {
                transaction2.Start();
                ISet<ElementId> typeInstances2 = ExternalDataTypeManager.GetInstancesOfExternalDataType(
                    m_document, current);

                foreach (ElementId currentId in typeInstances2)
                {
                    Element currentElement = m_document.GetElement(currentId);
                    var ds = currentElement as DirectShape;
                    if (ds != null)
                    {
                        ds.SetDirectContextTransform(transform);
                    }
                }
                transaction2.Commit();
            }
        }

        /// <summary>
        /// Collects links that refer to a Revit link resource and whose reference information
        /// carries a scenario model id. When ids repeat, the link visited last wins.
        /// </summary>
        private IDictionary<string, RevitLinkType> GetScenarioRvtLinks()
        {
            IList<ElementId> linkTypeIds = RevitLinkType.GetLinks(m_document, true, false);
            IDictionary<string, RevitLinkType> scenarioLinks = new Dictionary<string, RevitLinkType>();

            foreach (ElementId linkTypeId in linkTypeIds)
            {
                var link = m_document.GetElement(linkTypeId) as RevitLinkType;
                if (link != null &&
                    link.RefersToExternalResourceReference(ExternalResourceTypes.BuiltInExternalResourceTypes.RevitLink))
                {
                    ExternalResourceReference externalResourceReference =
                        link.GetExternalResourceReference(ExternalResourceTypes.BuiltInExternalResourceTypes
                            .RevitLink);
                    IDictionary<string, string> refInfo = externalResourceReference.GetReferenceInformation();
                    if (refInfo != null)
                    {
                        if (refInfo.TryGetValue(
                                LinkProperties.ScenarioModelId.ToString(),
                                out string modelId))
                        {
                            scenarioLinks[modelId] = link;
                        }
                    }
                }
            }

            return scenarioLinks;
        }

        /// <summary>
        /// Link is already applied to the sketch, then we need to apply the new transform to update it directly.
        /// We unpin the link first, then move it there, then pin it back. 
        /// In this way the instance is always pinned.
        /// </summary>
        private void ApplyTransformToLinkInstance(RevitLinkInstance link, Transform targetTransform)
        {
            // Applies the transform as an incremental rotation about the world Z axis through the
            // origin, then a move by the transform's origin. Rotation about other axes is not
            // applied. The original pin state is restored in finally, even when a move throws. The
            // caller must have a transaction open.
            bool needPin = link.Pinned;
            if (needPin)
            {
                link.Pinned = false;
            }

            try
            {
                // If target transform is not a pure translation, we need to apply the rotation to the link.
                if (!targetTransform.IsTranslation)
                {
                    // Compute a rotation angle from the transform matrix.
                    double angle = Util.ExtractRotationAngle(targetTransform);

                    // Build an axis through the origin along Z.
                    XYZ axisPoint0 = XYZ.Zero;
                    // The axis is a unit segment from the origin along +Z. RotateElement only
                    // needs its line, so the length does not matter.
                    XYZ axisDir = XYZ.BasisZ;
                    Line axis = Line.CreateBound(axisPoint0, axisPoint0 + axisDir);

                    ElementTransformUtils.RotateElement(m_document, link.Id, axis, angle);
                }

                // If target translation is not zero, we need to apply the translation to the link.
                var origin =  targetTransform.Origin;
                // A pure rotation has a zero origin, so no move is issued for it.
                if (!origin.IsZeroLength())
                {
                    ElementTransformUtils.MoveElement(m_document, link.Id, origin);
                }
            }
            finally
            {
                if (needPin)
                    link.Pinned = true;
            }
        }

        /// <summary>True when the desired model has a version and it differs from the stored one.</summary>
        private bool HasVersionChanged(IDictionary<string, string> properties, string desiredVersion)
        {
            // An empty desired version never counts as a change, while a missing stored version
            // does. Example: stored "3", desired "4" gives true; desired "" gives false.
            if (string.IsNullOrEmpty(desiredVersion))
            {
                return false;
            }

            string versionKey = LinkProperties.ScenarioModelVersion.ToString();
            return !properties.TryGetValue(versionKey, out string currentVersion) || currentVersion != desiredVersion;
        }

        /// <summary>
        /// Returns false whenever the link has no Revit link reference or no reference information.
        /// Otherwise it reports a version change, or a difference between the first instance's
        /// transform and the desired placement. The placement is computed exactly as in the update
        /// loop.
        /// </summary>
        private bool NeedsRvtUpdate(RevitLinkType current, ScenarioRefModelInfo desired)
        {
            // Check if the link is an RVT link
            if (!current.RefersToExternalResourceReference(ExternalResourceTypes.BuiltInExternalResourceTypes.RevitLink))
            {
                return false;
            }

            // Get the external resource reference
            ExternalResourceReference externalResourceReference =
                current.GetExternalResourceReference(ExternalResourceTypes.BuiltInExternalResourceTypes.RevitLink);
            if (externalResourceReference == null)
            {
                return false;
            }

            // Get the reference information
            IDictionary<string, string> referenceInformation = externalResourceReference.GetReferenceInformation();
            if (referenceInformation == null)
            {
                return false;
            }

            // Check version changes
            if (HasVersionChanged(referenceInformation, desired.ScenarioModelVersion))
            {
                return true;
            }

            // Get the RevitLinkInstance to check transform
            Document currentDocument = current.Document;
            // The collector runs on the link type's own document and takes the first instance of
            // the type. A type with no instance can only be flagged by its version.
            var collector = new FilteredElementCollector(currentDocument);
            collector.OfClass(typeof(RevitLinkInstance));
            RevitLinkInstance? rvtLinkInstance = collector.Cast<RevitLinkInstance>().FirstOrDefault(link => link.GetTypeId() == current.Id);
            if (rvtLinkInstance != null)
            {
                // Get current transform
                Transform existingTransform = rvtLinkInstance.GetTransform();

                // Calculate desired transform with adjustments
                Transform sharedCoordinatesTransform = Util.GetLinkInternalToSharedTransform(rvtLinkInstance);
                Transform desiredTransform =
                    (desired.InitialTransform ?? Transform.Identity).Multiply(sharedCoordinatesTransform);

                // Check if transforms are different
                if (!Util.TransformsAreEqual(existingTransform, desiredTransform))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes the link type by its id inside its own transaction. This is used only when the
        /// debug flag is set.
        /// </summary>
        private void RemoveScenarioRvtReferenceModel(RevitLinkType link)
        {
            using (Transaction transaction = new Transaction(m_document, Resource.String_Remove_RVT_Link_Reference_Model))
            {
                transaction.Start();
                m_document.Delete(link.Id);
                transaction.Commit();
            }
        }
        
        /// <summary>
        /// Keeps the link loaded but removes the three scenario keys from a copy of its reference
        /// information. The copy is rebuilt with the same server id and in-session path and an
        /// empty third argument, then written back to the link. After this, GetScenarioRvtLinks no
        /// longer recognises it as a scenario link.
        /// </summary>
        private void ReloadScenarioRvtReferenceModel(RevitLinkType link)
        {
            ExternalResourceReference externalResourceReference =
                link.GetExternalResourceReference(ExternalResourceTypes.BuiltInExternalResourceTypes.RevitLink);
            IDictionary<string, string> refInfo = externalResourceReference.GetReferenceInformation();
            refInfo.Remove(LinkProperties.ScenarioModelId.ToString());
            refInfo.Remove(LinkProperties.ScenarioModelVersion.ToString());
            refInfo.Remove(LinkProperties.ScenarioModelType.ToString());
            var newExternalResourceReference =
                new ExternalResourceReference(
                    externalResourceReference.ServerId,
                    refInfo,
                    "",
                    externalResourceReference.InSessionPath);
            using (Transaction transaction = new Transaction(m_document, Resource.String_Remove_RVT_Link_Reference_Model))
            {
                transaction.Start();
                link.UpdateLinkExternalResourceReference(newExternalResourceReference);
                transaction.Commit();
            }
        }
        
        /// <summary>
        /// Builds a cloud path from the host document's cloud region and the model's project id and
        /// URN. When no path can be built, it returns null and nothing is created. The link type
        /// and instance are made in one transaction, and the placement is applied in a second.
        /// </summary>
        private RevitLinkInstance CreateRvtLinkInternal(ScenarioRefModelInfo modelInfo)
        {
            ModelPath? cloudModelPath =
                Util.GetRevitCloudModelPath(m_document.GetCloudModelPath().Region, modelInfo.ProjectId, modelInfo.ModelUrn);
            if (cloudModelPath == null)
            {
                return null;
            }

            RevitLinkInstance? rvtLink = null;
            ExternalResourceReference externalResourceReference =
                ExternalResourceReference.CreateFromCloudPath(cloudModelPath);
            IDictionary<string, string> referenceInformation = externalResourceReference.GetReferenceInformation();
            referenceInformation[LinkProperties.ScenarioModelId.ToString()] = modelInfo.ScenarioModelId;
            referenceInformation[LinkProperties.ScenarioModelType.ToString()] =
                modelInfo.ScenarioModelType;

            if (!string.IsNullOrEmpty(modelInfo.ScenarioModelVersion))
            {
                referenceInformation[LinkProperties.ScenarioModelVersion.ToString()] =
                    modelInfo.ScenarioModelVersion;
            }
            // The user-visible path becomes the in-session path of the new reference, which
            // carries the scenario keys added above.
            string path = ModelPathUtils.ConvertModelPathToUserVisiblePath(cloudModelPath);
            var newExternalResourceReference =
                new ExternalResourceReference(externalResourceReference.ServerId, referenceInformation, "", path);
            
            using (Transaction transaction = new Transaction(m_document, Resource.String_Create_RVT_Link_Reference_Model))
            {
                transaction.Start();
                // An instance is created and pinned only when the load result is LinkLoaded. For
                // any other result, rvtLink stays null, so the placement step is skipped and null
                // is returned.
                LinkLoadResult loadResult = RevitLinkType.Create(m_document, newExternalResourceReference, new RevitLinkOptions(false));
                // Only create link instance if reference model is loaded successfully
                if (loadResult.LoadResult == LinkLoadResultType.LinkLoaded)
                {
                    rvtLink = RevitLinkInstance.Create(m_document, loadResult.ElementId);
                    rvtLink.Pinned = true;
                }
                transaction.Commit();
            }

            if (rvtLink != null)
            {
                // The shared-coordinates correction is read from the new instance, so it can only
                // be computed after the first transaction commits. An identity result needs no
                // move, because a new instance starts with no applied placement.
                Transform sharedCoordinatesTransform = Util.GetLinkInternalToSharedTransform(rvtLink);
                Transform desiredLinkPlacementTransform =
                    (modelInfo.InitialTransform ?? Transform.Identity).Multiply(sharedCoordinatesTransform);

                if (!desiredLinkPlacementTransform.IsIdentity)
                {
                    using (Transaction setLinkTransformTransaction = new Transaction(
                               m_document, "Apply RVT Link Transform"))
                    {
                        setLinkTransformTransaction.Start();
                        ApplyTransformToLinkInstance(rvtLink, desiredLinkPlacementTransform);
                        setLinkTransformTransaction.Commit();
                    }
                }
            }

            return rvtLink;
        }
    }
}
