/*
 * Caches, for one Revit document, which cloud coordination models are linked and what changed
 * between their versions, so that change-review queries can be answered from memory. Three maps
 * form a chain: element id to data source string, data source to its JSCoordinationModel, and data
 * source to a table of version-pair changes keyed by (reference index, previous index).
 * SetCoordinationaModelsData rebuilds the first two maps at once. AddOrUpdateData and DeleteData
 * apply incremental edits and report through flags whether element mappings, model data or both
 * changed. Version changes are stored separately by UpdateChangesBetweenVersionsData, and they can
 * only be read for data sources still present in the model map.
 */
using Autodesk.LightboxUI.Data;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Autodesk.LightboxUI.ChangesReview
{
    public class ChangesReviewDataCache
    {
        public ChangesReviewDataCache(Document doc)
        {
            _doc = doc;
        }

        private Document _doc;
        /// <summary>
        /// Static, so every cache instance shares this one lock, and only the version-changes
        /// writer takes it.
        /// </summary>
        private static readonly object _versionsDataLock = new object();

        // External Resource Id -- Data Source Id
        private Dictionary<ElementId, string> _mapElemId2DataSource = new Dictionary<ElementId, string>();

        // Data Source Id -- Coordination Model Type
        private Dictionary<string, JSCoordinationModel> _mapDataSource2CM = new Dictionary<string, JSCoordinationModel>();

        // Data Source Id -- List of tuples (PrevVer, CurVer, ModelChanges)
        private Dictionary<string, Dictionary<KeyValuePair<int, int>, ModelChangesBetweenVersions>> _mapDataSource2ChangesBetweenVersions =
            new Dictionary<string, Dictionary<KeyValuePair<int, int>, ModelChangesBetweenVersions>>();

        #region Set Methods
        /// <summary>
        /// Rebuilds the element map and the model map from scratch, and passing null leaves both
        /// empty. Entries whose model is null or not a cloud model are skipped, so only cloud
        /// models are cached here. When two element ids share one data source, both ids map to it,
        /// and the later model in enumeration order wins in the model map.
        /// </summary>
        internal void SetCoordinationaModelsData(Dictionary<ElementId, JSCoordinationModel> data)
        {
            _mapDataSource2CM?.Clear();
            _mapElemId2DataSource?.Clear();

            if (data != null)
            {
                // Recreates both maps if either is missing, so the loop below can write to them
                // without null checks.
                if (_mapDataSource2CM == null || _mapElemId2DataSource == null)
                {
                    _mapElemId2DataSource = new Dictionary<ElementId, string>();
                    _mapDataSource2CM = new Dictionary<string, JSCoordinationModel>();
                }

                foreach (KeyValuePair<ElementId, JSCoordinationModel> jsCoordModelPair in data)
                {
                    if (jsCoordModelPair.Value != null && jsCoordModelPair.Value.IsCloudModel)
                    {
                        string dataSource = jsCoordModelPair.Value.DataSource;
                        _mapElemId2DataSource[jsCoordModelPair.Key] = dataSource;
                        _mapDataSource2CM[dataSource] = jsCoordModelPair.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list copied from the cached model values, one per data source, or null
        /// rather than an empty list when nothing is cached.
        /// </summary>
        public List<JSCoordinationModel> GetJSCoordinationModelsList()
        {
            List<JSCoordinationModel> result = null;
            if (_mapDataSource2CM != null && _mapDataSource2CM.Count > 0)
            {
                result = new List<JSCoordinationModel>(_mapDataSource2CM.Values);
            }
            return result;
        }
        
        /// <summary>
        /// The fresh instance is kept only when the model map is null; otherwise TryGetValue
        /// overwrites it with the type's default on a miss. A null dataSource throws from the
        /// dictionary lookup.
        /// </summary>
        internal JSCoordinationModel GetJSCoordinationModel(string dataSource)
        {
            JSCoordinationModel result = new JSCoordinationModel();
            _mapDataSource2CM?.TryGetValue(dataSource, out result);
            return result;
        }

        /// <summary>
        /// Hands out the live element-to-data-source dictionary, not a copy, so callers that modify
        /// it change this cache directly.
        /// </summary>
        public Dictionary<ElementId, string> GetRvtCoordinationModels()
        {
            return _mapElemId2DataSource;
        }

        /// <summary>
        /// Returns cached changes only when the data source is still in the model map, both
        /// versions are given, the reference index is above 1 and the previous index is below it;
        /// otherwise it returns null. For previous version 2 and reference version 5 the lookup key
        /// is (5, 2).
        /// </summary>
        internal ModelChangesBetweenVersions GetModelChangesBetweenVersions(string dataSource, JSVersion versionPrev, JSVersion versionRef)
        {
            ModelChangesBetweenVersions result = null;
            if (_mapDataSource2CM != null && _mapDataSource2CM.TryGetValue(dataSource, out _))
            {
                if (versionRef != null && versionPrev != null
                    && versionRef.VersionIndex > 1	//there is nothing before v1 to compare with
                    && versionPrev.VersionIndex < versionRef.VersionIndex)
                {
                    Dictionary<KeyValuePair<int, int>, ModelChangesBetweenVersions> changesBetweenVersions = null;
                    if (_mapDataSource2ChangesBetweenVersions != null && _mapDataSource2ChangesBetweenVersions.TryGetValue(dataSource, out changesBetweenVersions))
                    {
                        if (changesBetweenVersions != null)
                        {
                            // The reference index comes first and the previous index second;
                            // swapping them would miss every entry
                            // UpdateChangesBetweenVersionsData stores.
                            KeyValuePair<int, int> versionsKey = new KeyValuePair<int, int>(versionRef.VersionIndex, versionPrev.VersionIndex);
                            changesBetweenVersions.TryGetValue(versionsKey, out result);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reports how one element, identified by external id, changed between two cached versions.
        /// It uses the same guards as GetModelChangesBetweenVersions, plus prevVer must not be
        /// negative. For example, prevVer 0 with refVer 1 returns null, because refVer must exceed
        /// 1.
        /// </summary>
        internal ElementChanges GetChangesDetails(string dataSource, int prevVer, int refVer, string externalId)
        {
            ElementChanges result = null;
            if (_mapDataSource2CM != null && _mapDataSource2CM.TryGetValue(dataSource, out _))
            {
                if (refVer > 1	//there is nothing before v1 to compare with
                    && prevVer > -1
                    && prevVer < refVer)
                {
                    Dictionary<KeyValuePair<int, int>, ModelChangesBetweenVersions> changesBetweenVersions = null;
                    if (_mapDataSource2ChangesBetweenVersions != null && _mapDataSource2ChangesBetweenVersions.TryGetValue(dataSource, out changesBetweenVersions))
                    {
                        if (changesBetweenVersions != null)
                        {
                            KeyValuePair<int, int> versionsKey = new KeyValuePair<int, int>(refVer, prevVer);
                            ModelChangesBetweenVersions modelChangesBetweenVersions = null;
                            changesBetweenVersions.TryGetValue(versionsKey, out modelChangesBetweenVersions);
                            if (modelChangesBetweenVersions != null)
                            {
                                string changeType = "";
                                List<string> modificationTypes = null;
                                List<PropertyChange> changedProperties = null;
                                // Added is tested before Deleted and Modified, so an id listed in
                                // several sets gets the first matching label. Only Modified looks
                                // up modification types and changed properties, and either may
                                // stay null if that id has no entry.
                                if (modelChangesBetweenVersions.Changes.AddedObjectIds.Contains(externalId))
                                {
                                    changeType = "Added";
                                }
                                else if (modelChangesBetweenVersions.Changes.DeletedObjectIds.Contains(externalId))
                                {
                                    changeType = "Deleted";
                                }
                                else if (modelChangesBetweenVersions.Changes.ModifiedObjectIds.Contains(externalId))
                                {
                                    changeType = "Modified";
                                    modelChangesBetweenVersions.ModificationTypes.TryGetValue(externalId, out modificationTypes);
                                    modelChangesBetweenVersions.ChangedProperties.TryGetValue(externalId, out changedProperties);
                                }
                                
                                // An id found in none of the three sets leaves changeType empty,
                                // and the method returns null.
                                if (!string.IsNullOrEmpty(changeType))
                                {
                                    result = new ElementChanges()
                                    {
                                        ChangeType = changeType,
                                        PrevVer = modelChangesBetweenVersions.PreviousVersion,
                                        CurVer = modelChangesBetweenVersions.ReferenceVersion,
                                        ModificationTypes = modificationTypes,
                                        ChangedProperties = changedProperties
                                    };
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        #endregion

        #region Update cached data

        /// <summary>
        /// Flags, so both kinds of change can be ORed into one result. InstanceModified means
        /// element-to-data-source mappings changed, TypeModified means cached model data changed,
        /// and both together give 3.
        /// </summary>
        [Flags]
        public enum CMChangesReviewCacheUpdateResult
        {
            None = 0,
            TypeModified = 1 << 0,
            InstanceModified = 1 << 1,
            TypeAndInstanceModified = TypeModified | InstanceModified,
        }

        /// <summary>
        /// Applies a batch of element updates and returns which maps it changed. Entries with an
        /// invalid id or a null model are skipped, as are cloud models with an empty data source.
        /// Data sources that may have lost their last referencing element are collected in
        /// checkUsageOfDataSources, and unloaded ones in unloadedDataSources, for cleanup after the
        /// loop.
        /// </summary>
        internal CMChangesReviewCacheUpdateResult AddOrUpdateData(Dictionary<ElementId, JSCoordinationModel> dataAddedOrUpdated)
        {
            CMChangesReviewCacheUpdateResult result = CMChangesReviewCacheUpdateResult.None;
            if (dataAddedOrUpdated != null && dataAddedOrUpdated.Count > 0)
            {
                if (_mapDataSource2CM == null || _mapElemId2DataSource == null)
                {
                    _mapElemId2DataSource = new Dictionary<ElementId, string>();
                    _mapDataSource2CM = new Dictionary<string, JSCoordinationModel>();
                }

                // add/update
                HashSet<string> checkUsageOfDataSources = new HashSet<string>();
                HashSet<string> unloadedDataSources = new HashSet<string>();
                foreach (var kv in dataAddedOrUpdated)
                {
                    ElementId externalResourceId = kv.Key;
                    JSCoordinationModel cmChangesReviewData = kv.Value;
                    if (externalResourceId != ElementId.InvalidElementId && cmChangesReviewData != null)
                    {
                        // A non-cloud model arriving for an element drops that element's mapping,
                        // but only if its old data source is still in the model map.
                        if (!cmChangesReviewData.IsCloudModel)
                        {
                            if (_mapElemId2DataSource.TryGetValue(externalResourceId, out string prevRefDataSource)
                                && _mapDataSource2CM.TryGetValue(prevRefDataSource, out JSCoordinationModel prevCoord))
                            {
                                if (_mapElemId2DataSource.Remove(externalResourceId))
                                {
                                    result |= CMChangesReviewCacheUpdateResult.InstanceModified;
                                }
                                checkUsageOfDataSources.Add(prevRefDataSource);
                            }
                        }
                        else if (!string.IsNullOrEmpty(cmChangesReviewData.DataSource))
                        {
                            // Starts as true and is cleared only when the incoming model need not
                            // be written. That happens when the element moved to another data
                            // source that is already cached, or when the cached model for the same
                            // source equals the incoming one.
                            bool isCMDataModified = true;
                            if (_mapElemId2DataSource.TryGetValue(externalResourceId, out string prevRefDataSource))
                            {
                                if (prevRefDataSource != cmChangesReviewData.DataSource)
                                {
                                    // When both the old and the new source are already cached, the
                                    // cached model for the new source is kept unchanged.
                                    if (_mapDataSource2CM.ContainsKey(prevRefDataSource) && _mapDataSource2CM.ContainsKey(cmChangesReviewData.DataSource))
                                    {
                                        // there are 2 data instances with the same data source - it means it is a duplicated external resource
                                        isCMDataModified = false;
                                    }
                                    checkUsageOfDataSources.Add(prevRefDataSource);
                                }
                                else
                                {
                                    // Relies on JSCoordinationModel.Equals. An equal cached model
                                    // under an unchanged source means a loaded entry sets no flag
                                    // at all.
                                    if (_mapDataSource2CM.TryGetValue(prevRefDataSource, out JSCoordinationModel prevCoord) && prevCoord.Equals(cmChangesReviewData))
                                    {
                                        // if it is exactly the same Coordination Model data - there is nothing to update
                                        isCMDataModified = false;
                                    }
                                }
                            }
                            else
                            {
                                // It could be that this is another revit document (derived/referenced from the same source)
                                // and data source has been already cached
                                if (_mapDataSource2CM.TryGetValue(cmChangesReviewData.DataSource, out JSCoordinationModel prevCoord) && prevCoord.Equals(cmChangesReviewData))
                                {
                                    // if it is exactly the same Coordination Model data - there is nothing to update
                                    isCMDataModified = false;
                                }
                            }

                            // Only loaded models enter the maps. A new or changed mapping sets
                            // InstanceModified, and writing the model sets TypeModified.
                            if (cmChangesReviewData.TypeLoaded)
                            {
                                if (_mapElemId2DataSource.TryGetValue(externalResourceId, out string previousDataSource))
                                {
                                    if (previousDataSource != cmChangesReviewData.DataSource)
                                    {
                                        _mapElemId2DataSource[externalResourceId] = cmChangesReviewData.DataSource;
                                        result |= CMChangesReviewCacheUpdateResult.InstanceModified;
                                    }
                                }
                                else
                                {
                                    _mapElemId2DataSource[externalResourceId] = cmChangesReviewData.DataSource;
                                    result |= CMChangesReviewCacheUpdateResult.InstanceModified;
                                }

                                if (isCMDataModified)
                                {
                                    _mapDataSource2CM[cmChangesReviewData.DataSource] = cmChangesReviewData;
                                    result |= CMChangesReviewCacheUpdateResult.TypeModified;
                                }
                            }
                            else
                            {
                                // if not loaded - keep it in unloaded data source set
                                unloadedDataSources.Add(cmChangesReviewData.DataSource);

                                // An unloaded model removes this element's own mapping here.
                                // RemoveUnloadedDataSources later strips every other element
                                // mapped to the same source, along with its cached model.
                                if (_mapElemId2DataSource.TryGetValue(externalResourceId, out string previousDataSource))
                                {
                                    if (_mapElemId2DataSource.Remove(externalResourceId))
                                    {
                                        result |= CMChangesReviewCacheUpdateResult.InstanceModified;
                                    }
                                    checkUsageOfDataSources.Add(previousDataSource);
                                }
                            }
                        }
                    }
                }

                // Because of ||, RemoveUnusedDataSources runs only when RemoveUnloadedDataSources
                // removed no model. Either returning true adds TypeModified.
                if (RemoveUnloadedDataSources(unloadedDataSources) || RemoveUnusedDataSources(checkUsageOfDataSources))
                {
                    result |= CMChangesReviewCacheUpdateResult.TypeModified;
                }
            }
            return result;
        }

        // Delete instances, that had been deleted
        internal CMChangesReviewCacheUpdateResult DeleteData(HashSet<ElementId> data)
        {
            // Removes the mappings of deleted element ids, setting InstanceModified. It then drops
            // any of their data sources that no other element still references, setting
            // TypeModified. Ids not in the map are ignored, and nothing happens if the element map
            // is null.
            CMChangesReviewCacheUpdateResult result = CMChangesReviewCacheUpdateResult.None;
            if (data != null && data.Count > 0 && _mapElemId2DataSource != null)
            {
                HashSet<string> checkUsageOfDataSources = new HashSet<string>();
                foreach (var deletedInstanceId in data)
                {
                    if (_mapElemId2DataSource.TryGetValue(deletedInstanceId, out string dataSource))
                    {
                        if (_mapElemId2DataSource.Remove(deletedInstanceId))
                        {
                            result |= CMChangesReviewCacheUpdateResult.InstanceModified;
                        }
                        checkUsageOfDataSources.Add(dataSource);
                    }
                }
                if (RemoveUnusedDataSources(checkUsageOfDataSources))
                {
                    result |= CMChangesReviewCacheUpdateResult.TypeModified;
                }
            }
            return result;
        }

        /// <summary>
        /// Stores one version-pair result under its data source, replacing any earlier result for
        /// the same (reference, previous) pair. The inner table is created even when either version
        /// is null, and in that case nothing is stored in it. The data source need not be in the
        /// model map, but readers ignore it until it is.
        /// </summary>
        internal void UpdateChangesBetweenVersionsData(ModelChangesBetweenVersions changes)
        {
            if (changes != null)
            {
                lock (_versionsDataLock)
                {
                    if (_mapDataSource2ChangesBetweenVersions == null)
                    {
                        _mapDataSource2ChangesBetweenVersions = new Dictionary<string, Dictionary<KeyValuePair<int, int>, ModelChangesBetweenVersions>>();
                    }
                    if (!_mapDataSource2ChangesBetweenVersions.TryGetValue(changes.DataSource, out _))
                    {
                        _mapDataSource2ChangesBetweenVersions[changes.DataSource] = new Dictionary<KeyValuePair<int, int>, ModelChangesBetweenVersions>();
                    }
                    if (changes.ReferenceVersion != null && changes.PreviousVersion != null)
                    {
                        // For example, reference index 4 and previous index 3 are stored under key
                        // (4, 3), the same pair GetModelChangesBetweenVersions builds for those
                        // versions.
                        _mapDataSource2ChangesBetweenVersions[changes.DataSource][new KeyValuePair<int, int>(changes.ReferenceVersion.VersionIndex, changes.PreviousVersion.VersionIndex)] = changes;
                    }
                }
            }
        }

        #region Remove Data
        /// <summary>
        /// Builds the set of data sources still referenced by any element, then removes from the
        /// model map each candidate not in that set. Returns true if at least one model was
        /// removed. Version-change tables for removed sources are left in place.
        /// </summary>
        internal bool RemoveUnusedDataSources(HashSet<string> checkUsageOfDataSources)
        {
            bool result = false;
            if (checkUsageOfDataSources != null && checkUsageOfDataSources.Count > 0)
            {
                // if data source is not being used any more
                // remove from cache
                HashSet<string> usedSources = _mapElemId2DataSource.Values.ToHashSet();

                foreach (string dataSource in checkUsageOfDataSources)
                {
                    if (!usedSources.Contains(dataSource))
                    {
                        result |= _mapDataSource2CM.Remove(dataSource);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// For each unloaded data source, removes every element mapped to it and then its cached
        /// model. Only the model removal decides the return value, so it is false when the sources
        /// were not cached, even if mappings were removed.
        /// </summary>
        internal bool RemoveUnloadedDataSources(HashSet<string> unloadedDataSources)
        {
            bool result = false;
            if (unloadedDataSources != null && unloadedDataSources.Count > 0)
            {
                foreach (string dataSource in unloadedDataSources)
                {
                    if (_mapElemId2DataSource.Count > 0)
                    {
                        // Iterates over a ToList snapshot, because removing from a dictionary
                        // while enumerating it directly would throw.
                        _mapElemId2DataSource?.ToList()?.ForEach(kv =>
                        {
                            if (kv.Value == dataSource)
                            {
                                _mapElemId2DataSource.Remove(kv.Key);
                            }
                        });
                    }

                    result |= _mapDataSource2CM.Remove(dataSource);
                }
            }
            return result;
        }
        #endregion
        #endregion
    }
}
