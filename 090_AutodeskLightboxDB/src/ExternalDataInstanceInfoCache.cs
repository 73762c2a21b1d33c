namespace Autodesk.LightboxDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;

    /// <summary>
    /// Plain data holder for one external data instance link.
    /// </summary>
    internal class ExternalDataInstanceInfo
    {
        public ElementId ExternalDataTypeId { get; set; }
        public ElementId ExternalDataInstanceId { get; set; }
        public string ExternalProjectId { get; set; }
        public string ExternalItemId { get; set; }
        public string DataSource { get; set; }

        public ExternalDataInstanceInfo(ElementId typeId, ElementId instanceId, string projectId, string itemId, string dataSource)
        {
            ExternalDataTypeId = typeId;
            ExternalDataInstanceId = instanceId;
            ExternalProjectId = projectId;
            ExternalItemId = itemId;
            DataSource = dataSource;
        }

        /// <summary>
        /// Member-wise copy, so the cache can hand out copies instead of its own entries.
        /// </summary>
        public ExternalDataInstanceInfo(ExternalDataInstanceInfo other)
        {
            ExternalDataTypeId = other.ExternalDataTypeId;
            ExternalDataInstanceId = other.ExternalDataInstanceId;
            ExternalProjectId = other.ExternalProjectId;
            ExternalItemId = other.ExternalItemId;
            DataSource = other.DataSource;
        }
    }

    /// <summary>
    /// Two static maps per document are kept in step: instance id to info, and type id to instance
    /// ids. Entries live until Remove or RemoveAll.
    /// </summary>
    internal static class ExternalDataInstanceInfoCache
    {
        /// <summary>
        /// Mapping of external instances for each document.
        /// </summary>
        private static Dictionary<Document, Dictionary<ElementId, ExternalDataInstanceInfo>> _mapDoc2EdiInfo = new Dictionary<Document, Dictionary<ElementId, ExternalDataInstanceInfo>>();

        /// <summary>
        /// Helper structure to be able to quickly identify instances of external data types.
        /// </summary>
        private static Dictionary<Document, Dictionary<ElementId, HashSet<ElementId>>> _mapDoc2typeInstances = new Dictionary<Document, Dictionary<ElementId, HashSet<ElementId>>>();

        /// <summary>
        /// Add data info for new external data instance link.
        /// </summary>
        /// <param name="doc">Specifies the containing doc.</param>
        /// <param name="typeId">Revit : owning data type id.</param>
        /// <param name="instanceId">Revit: external data instance id.</param>
        /// <param name="projectId">LBX : data specific.</param>
        /// <param name="itemId">LBX : data specific.</param>
        /// <param name="dataSource">LBX : data specific.</param>
        public static void Add(Document doc, ElementId typeId, ElementId instanceId, string projectId, string itemId, string dataSource)
        {
            // A null doc is ignored.
            if (doc != null)
            {
                ExternalDataInstanceInfo ediInfo = new ExternalDataInstanceInfo(typeId, instanceId, projectId, itemId, dataSource);

                // Add to instance external data info
                Dictionary<ElementId, ExternalDataInstanceInfo> currMap = null;
                if (!_mapDoc2EdiInfo.TryGetValue(doc, out currMap))
                {
                    currMap = new Dictionary<ElementId, ExternalDataInstanceInfo>();
                }
                // Adding an instance again replaces its info, and the type set ignores duplicates.
                // If the same instance is re-added under another type, it also stays in the old
                // type's set.
                currMap[instanceId] = ediInfo;
                // The write-back matters only when the map was just created.
                _mapDoc2EdiInfo[doc] = currMap;


                // Add to external data instances per type
                Dictionary<ElementId, HashSet<ElementId>> currTypeMap = null;
                if (!_mapDoc2typeInstances.TryGetValue(doc, out currTypeMap))
                {
                    currTypeMap = new Dictionary<ElementId, HashSet<ElementId>>();
                }
                HashSet<ElementId> currInstancsMap = null;
                if (!currTypeMap.TryGetValue(typeId, out currInstancsMap))
                {
                    currInstancsMap = new HashSet<ElementId>();
                }
                currInstancsMap.Add(instanceId);
                currTypeMap[typeId] = currInstancsMap;
                _mapDoc2typeInstances[doc] = currTypeMap;
            }
        }

        /// <summary>
        /// Remove information about external data instance.
        /// </summary>
        /// <param name="doc">Specifies the doc containing the instance.</param>
        /// <param name="typeId">Specifies the instance's type id.</param>
        /// <param name="instanceId">Specifies the instance's id.</param>
        public static void Remove(Document doc, ElementId typeId, ElementId instanceId)
        {
            // typeId must be the one used in Add. Another typeId leaves the instance listed under
            // its original type. Emptied sets are kept, not removed.
            if (doc != null)
            {
                // Remove from instance external data info
                Dictionary<ElementId, ExternalDataInstanceInfo> currMap = null;
                if (_mapDoc2EdiInfo.TryGetValue(doc, out currMap))
                {
                    currMap.Remove(instanceId);
                }


                // Remove from Type <-> Instance
                Dictionary<ElementId, HashSet<ElementId>> currTypeMap = null;
                if (_mapDoc2typeInstances.TryGetValue(doc, out currTypeMap))
                {
                    HashSet<ElementId> currInstancsMap = null;
                    if (currTypeMap.TryGetValue(typeId, out currInstancsMap))
                    {
                        currTypeMap[typeId].Remove(instanceId);
                    }
                }
            }
        }

        /// <summary>
        /// Remove all external data instances.dynamically registered for the givern doc
        /// </summary>
        /// <param name="doc">Specifies the Revit doc.</param>
        public static void RemoveAll(Document doc)
        {
            if (doc != null)
            {
                _mapDoc2EdiInfo.Remove(doc);
                _mapDoc2typeInstances.Remove(doc);
            }
        }

        /// <summary>
        /// Retrieves the instance ids for the specified doc and type.
        /// </summary>
        /// <param name="doc">Specifies the Revit doc.</param>
        /// <param name="typeId">Specifies the Revit type id.</param>
        /// <returns>Instance ids.</returns>
        public static HashSet<ElementId> GetInstanceIds(Document doc, ElementId typeId)
        {
            // Returns null, not an empty set, when the doc or type is unknown. Otherwise it
            // returns a copy, so callers cannot change the cache.
            HashSet<ElementId> instances = null;

            if (doc != null)
            {
                Dictionary<ElementId, HashSet<ElementId>> currTypeMap = null;
                if (_mapDoc2typeInstances.TryGetValue(doc, out currTypeMap))
                {
                    HashSet<ElementId> currInstancsMap = null;
                    if (currTypeMap.TryGetValue(typeId, out currInstancsMap))
                    {
                        instances = new HashSet<ElementId>(currInstancsMap);
                    }
                }
            }

            return instances;
        }

        /// <summary>
        /// Returns info for external data instance or null if not found
        /// </summary>
        /// <param name="doc">Specifies the owning doc id.</param>
        /// <param name="instanceId">Specifies instance id.</param>
        /// <returns>external data info or null if not found</returns>
        public static ExternalDataInstanceInfo GetExternalDataInstanceInfo(Document doc, ElementId instanceId)
        {
            // doc must not be null here, because TryGetValue throws on a null key.
            ExternalDataInstanceInfo retInfo = null;

            // External data info
            Dictionary<ElementId, ExternalDataInstanceInfo> currMap = null;
            if (_mapDoc2EdiInfo.TryGetValue(doc, out currMap))
            {
                ExternalDataInstanceInfo currInfo = null;
                if (currMap.TryGetValue(instanceId, out currInfo))
                {
                    retInfo = new ExternalDataInstanceInfo(currInfo);
                }
            }

            return retInfo;
        }
    }
}
