using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.DirectContext3D;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Net;
using System.Text.Json;
using System.IO;
using System.Web;
using LightboxCore;
using LightboxCoreImpl;
using Autodesk.CoordinationModelDB.ForgeUtils;
using Autodesk.CoordinationModelDB.Analytics;
using Newtonsoft.Json.Linq;
using LightboxCore.Derivatives;
using Autodesk.CoordinationModelDB.Properties;
using System.Threading.Tasks;
using LightboxCore.DM;
using static Autodesk.CoordinationModelDB.ForgeUtils.BIM360ProjectHelper;
using Rectangle = Autodesk.Revit.DB.Rectangle;

namespace Autodesk.CoordinationModelDB
{
    public class BIM360ExternalDataTypeServer : IExternalDataTypeServer
    {
        #region data
        private const double DOUBLE_EPS = 1e-9;
        /// <summary>
        /// The unique id for this ExternalDataType server
        /// </summary>
        public static Guid Id
        {
            get => _id;
        }
        private static Guid _id = new Guid("4BA88162-E72E-4901-B446-1E25081AD74A");
        private string _title = Resources.String_ExternalDataTypeServerName;
        private IList<ExternalDataPropertyInfo> _propertiesInfo = new List<ExternalDataPropertyInfo>();
        private ModelViewObjects _modelViewObjects = new ModelViewObjects();
        private bool DumpPerfInJournal = Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("Lightbox_InternalUtilities");
        private bool DumpParamsInFile = Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("Lightbox_InternalUtilities");

        // Keep the selected element ids for coordination model instances
        private ISet<ElementId> _selectedElementIds = new HashSet<ElementId>();

        // Keep already loaded coordination model data
        private Dictionary<string, CacheData> _loadedDrawings = new Dictionary<string, CacheData>();

        private class CacheData
        {
            // cache the object keys obtained for nwc objects... 
            // nwc lmv ids have device info in the first 8 bits and an increasing object key
            // in the remaining 24 bits
            // revit external data type needs int object keys

            // the unloaded data source based on which these lmv ids have been determined
            public string DataSource { get; set; }

            // the status of the drawing creation from the file server
            public DrawingCreateStatus DrawingStatus { get; set; } = DrawingCreateStatus.NotSet;

            // my unique object key
            public System.Guid extDataTypeId;

            // client object keys are increasing integers
            private int nextObjectKey = -1;

            // main mapping from client object keys to nwc lmv ids
            private Dictionary<int, ulong> objKey2objlmvId = new Dictionary<int, ulong>();

            // main mapping from nwc lmv ids to client object keys
            private Dictionary<ulong, int> objLmvId2objKey = new Dictionary<ulong, int>();

            // secondary mapping from original nwc external ids to client object keys
            private Dictionary<string, int> objExternalId2objKey = new Dictionary<string, int>();

            // secondary mapping from original nwc external ids to nwc lmv ids
            private Dictionary<string, ulong> objExternalId2LmvId = new Dictionary<string, ulong>();

            // secondary mapping from original nwc external ids to nwc lmv ids for previous versions of model for side by side diffs
            private Dictionary<string, Dictionary<string, ulong>> objPrevExternalId2LmvId = new Dictionary<string, Dictionary<string, ulong>>();

            // nwc 3d file drawing
            public NavisworksDrawing.NavisworksDrawing drawing = null;
            
            // nwc 3d file drawings for previous versions
            // version label (e.g. "6") -> data source (path to downloaded or provided svf file)
            public Dictionary<string, string> previousVersionsDataSources = new Dictionary<string, string>();
            // collect all versions that have any diff coloring and render these logical objects too
            // these versions need special material registered for short lines - rebuild material cache when links are loaded
            public HashSet<string> previousModelVersionsToRender = new HashSet<string>();

            // all graphics overrides per document per data type instance
            public Dictionary<Document, Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo>> EDIDocViewObjectColorInfo { get; set; } = 
                new Dictionary<Document, Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo>>();

            /// <summary>
            /// Keys start at 0, because nextObjectKey starts at -1. After int.MaxValue the
            /// unchecked increment wraps to a negative value, which getOrAddIdMapping treats as "no
            /// more keys".
            /// </summary>
            public int getNextKey() { nextObjectKey++;  return nextObjectKey; }

            // clear the client key mapping and return the set of nwc original external ids
            public IList<string> clearMapping()
            {
                IList<string> ret = objExternalId2objKey.Keys.AsEnumerable().ToList();

                objKey2objlmvId.Clear();
                objLmvId2objKey.Clear();
                objExternalId2objKey.Clear();
                objExternalId2LmvId.Clear();
                objPrevExternalId2LmvId.Clear();

                return ret;
            }

            // get the nwc LmvId associated with an object key
            public ulong getLmvId(int key)
            {
                // A missing key yields lmv id 0. Every caller treats 0 as "no object" and skips
                // it, so 0 must never be a real lmv id here.
                ulong lmvId = 0;
                objKey2objlmvId.TryGetValue(key, out lmvId);
                return lmvId;
            }

            // try to get the lmvId for an object in the current version or in a previously loaded version
            public bool getLmvId(string externalId, out ulong lmvId, string prevVersionLabel = null)
            {
                lmvId = 0;
                if (string.IsNullOrEmpty(prevVersionLabel))
                {
                    if (objExternalId2LmvId.TryGetValue(externalId, out lmvId))
                        return true;
                }
                else
                {
                    if ((objPrevExternalId2LmvId.TryGetValue(prevVersionLabel, out var objs2lmvIds))
                        && objs2lmvIds.TryGetValue(externalId, out lmvId))
                    {
                        return true;
                    }
                }

                return false;
            }

            public void addExtId2LmvIdMapping(string externalId, ulong lmvId, string prevVersionLabel = null)
            {
                if (string.IsNullOrEmpty(prevVersionLabel))
                {
                    objExternalId2LmvId[externalId] = lmvId;
                }
                else
                {
                    if (!objPrevExternalId2LmvId.TryGetValue(prevVersionLabel, out var objExtId2lmvId))
                    {
                        objExtId2lmvId = new Dictionary<string, ulong>();
                        objPrevExternalId2LmvId[prevVersionLabel] = objExtId2lmvId;
                    }
                    objExtId2lmvId[externalId] = lmvId;
                }
            }

            public string getExtId(ulong lmvId, string prevVersionLabel = null)
            {
                string extId = null;
                if (string.IsNullOrEmpty(prevVersionLabel))
                {
                    // First throws if no entry has this lmv id, so the id must already have been
                    // mapped through addExtId2LmvIdMapping for the chosen version. This is a
                    // linear scan over the whole map.
                    extId = objExternalId2LmvId.First(extId2lmvId => extId2lmvId.Value == lmvId).Key;
                }
                else
                {
                    if (objPrevExternalId2LmvId.TryGetValue(prevVersionLabel, out var objExtId2lmvId))
                    {
                        // Previous-version lookup. An unknown version label returns null instead
                        // of searching.
                        extId = objExtId2lmvId.First(extId2lmvId => extId2lmvId.Value == lmvId).Key;
                    }
                }

                return extId;
            }

            // get the object key based on the lmv id
            public int getObjectKey(ulong lmvId)
            {
                // check if already added
                int key = -1;
                if (!objLmvId2objKey.TryGetValue(lmvId, out key))
                {
                    key = -1;
                }

                return key;
            }

            // get the key for the provided object lmv id...
            // add new mapping if this lmv id has not been already added to the cached data
            public int getOrAddIdMapping(ulong lmvId, string externalId = null)
            {
                int objKey = getObjectKey(lmvId);
                if (objKey < 0)
                {
                    objKey = getNextKey();
                    // A negative key only comes from wrap-around, so nothing is mapped and -1
                    // flows back to callers. Pick then drops such objects.
                    if (objKey >= 0)
                    {
                        // Both directions are added together so that getLmvId(key) and
                        // getObjectKey(lmvId) always agree.
                        if (!objLmvId2objKey.ContainsKey(lmvId))
                            objLmvId2objKey.Add(lmvId, objKey);
                        if (!objKey2objlmvId.ContainsKey(objKey))
                            objKey2objlmvId.Add(objKey, lmvId);

                        // With no external id supplied, it is read from the current drawing, so
                        // the drawing must be loaded before new keys are assigned.
                        if (string.IsNullOrEmpty(externalId))
                            externalId = drawing.GetObjectExternalId(lmvId);
                        if (!string.IsNullOrEmpty(externalId))
                        {
                            if (!objExternalId2objKey.ContainsKey(externalId))
                                objExternalId2objKey.Add(externalId, objKey);
                        }
                    }
                    else
                    {
                        // max object key reached for cache entry... no error is possible at this level
                        string msg = "BIM360ExternalDataTypeServer: Maxium number of object keys was reached!";
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(msg, "John Doe", "2021/07/22");
                    }
                }

                return objKey;
            }

            // get the key for an object of a previous version, adding one if needed; no lmv id of
            // the current drawing is mapped to it, so getLmvId(key) gives 0 for it
            public int getOrAddObjectKey(string externalId)
            {
                int objKey = getObjectKey(externalId);
                if (objKey < 0)
                {
                    objKey = getNextKey();
                    if (objKey >= 0)
                        objExternalId2objKey.Add(externalId, objKey);
                }

                return objKey;
            }

            // get the nwc object key based on the original external id
            public int getObjectKey(string externalId)
            {
                // check if already added
                int key;
                if (!objExternalId2objKey.TryGetValue(externalId, out key))
                {
                    key = -1;
                }

                return key;
            }

            // try to get the draw info from the view object colors (can be null)
            public DrawInfo GetDrawInfo(Document doc, View view, ElementId instanceId)
            {
                DrawInfo ret = null;
                if (doc == null || view == null || instanceId == ElementId.InvalidElementId)
                    return ret;
                
                if (EDIDocViewObjectColorInfo != null)
                {
                    if (EDIDocViewObjectColorInfo.TryGetValue(doc, out var EDIObjColorInfo))
                    {
                        if (EDIObjColorInfo.TryGetValue(instanceId, out var edii))
                        {
                            ret = edii.GetDrawInfo(view.Id);
                        }
                    }
                }

                return ret;
            }
        }

        // the cached drawing using the source data as key
        class NWCDrawingsDataCache
        {
            public void AddData(string dataSrc, NavisworksDrawing.NavisworksDrawing dwgData)
            {
                lock (_dataLock)
                {
                    if (!_mapDataSource2DwgData.ContainsKey(dataSrc))
                        _mapDataSource2DwgData.Add(dataSrc, dwgData);
                }
            }

            public NavisworksDrawing.NavisworksDrawing GetData(string dataSrc)
            {
                NavisworksDrawing.NavisworksDrawing nd = null;

                lock (_dataLock)
                {
                    _mapDataSource2DwgData.TryGetValue(dataSrc, out nd);
                }

                return nd;
            }

            public void RemoveData(string dataSrc)
            {
                lock (_dataLock)
                {
                    _mapDataSource2DwgData.Remove(dataSrc);
                }
            }

            public void RemoveAllData()
            {
                _mapDataSource2DwgData.Clear();
            }

            public void EnqueNavisDwgToCreate(string svfLocalPath)
            {
                lock (_dataLock)
                {
                    _queueNavisDwgsToCreate.Enqueue(svfLocalPath);
                }
            }

            public bool DequeueNavisDwgToCreate(out string svfPath)
            {
                bool ret = false;
                lock (_dataLock)
                {
                    ret = _queueNavisDwgsToCreate.TryDequeue(out svfPath);
                }

                return ret;
            }

            private readonly object _dataLock = new object();
            private Dictionary<string, NavisworksDrawing.NavisworksDrawing> _mapDataSource2DwgData = new Dictionary<string, NavisworksDrawing.NavisworksDrawing>();
            private Queue<string> _queueNavisDwgsToCreate = new Queue<string>();
        }

        private NWCDrawingsDataCache _drawingsDataCache = new NWCDrawingsDataCache();

        // keep here a list of navis drawings to be destroyed and resources cleaned...
        // this is needed because if we close any Navis Drawing on OnNavisExtrnalDataChanged event,
        // it's cheduled for rendering and an exception is thrown for accessing a destroyed graphics manager
        private List<NavisworksDrawing.NavisworksDrawing> _drw2BeDestroyed = new List<NavisworksDrawing.NavisworksDrawing>();
        private HashSet<string> _tempFolders2BeDeleted = new HashSet<string>();

        public enum LinkProperties
        {
            ModelName,
            ViewName,
            Status,
            Path,
            PathType,
            Size,
            Count,
            Version,
            DisplayVersion,
            VersionUrn,
            ProjectId,
            ItemId,
            ModelViewUrl,
            ProjectRegion,
            LinkType,
            ModelViewPath,
            ModelViewName,
            ModelViewMinVersion,
            ModelViewMaxVersion,
        };


        // UI stuff... for how the Coordination Model picker buttons will look
        public static IBIM360ModelBrowserUIProxy UIProxy { get; set; } = null;

        public ILightboxProxy LightboxProxy { get; set; }

        public ModelViewObjects ModelViewObjects { get => _modelViewObjects; }

        #endregion

        /// <summary>
        /// Get the BIM360ExternalDataTypeServer instance registered with ExternalService framework.
        /// </summary>
        /// <returns>The BIM360ExternalDataTypeServer instance.</returns>
        public static BIM360ExternalDataTypeServer GetBIM360ExternalDataTypeServer()
        {
            BIM360ExternalDataTypeServer server = null;
            MultiServerService service = ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataTypeService) as MultiServerService;
            if (service != null)
            {
                Guid serviceId = Id;
                server = service.GetServer(serviceId) as BIM360ExternalDataTypeServer;
            }
            return server;

        }
        public BIM360ExternalDataTypeServer()
        {
            _propertiesInfo.Add(new ExternalDataPropertyInfo { KeyName = LinkProperties.ModelName.ToString(), DisplayName = Resources.String_ExternalDataModelNameColumnHeader });
            _propertiesInfo.Add(new ExternalDataPropertyInfo { KeyName = LinkProperties.Status.ToString(), DisplayName = Resources.String_ExternalDataStatusColumnHeader });
            _propertiesInfo.Add(new ExternalDataPropertyInfo { KeyName = LinkProperties.Path.ToString(), DisplayName = Resources.String_ExternalDataPathColumnHeader });
            _propertiesInfo.Add(new ExternalDataPropertyInfo { KeyName = LinkProperties.PathType.ToString(), DisplayName = Resources.String_ExternalDataPathTypeColumnHeader });
            _propertiesInfo.Add(new ExternalDataPropertyInfo { KeyName = LinkProperties.Size.ToString(), DisplayName = Resources.String_ExternalDataSizeColumnHeader });
            _propertiesInfo.Add(new ExternalDataPropertyInfo { KeyName = LinkProperties.Count.ToString(), DisplayName = Resources.String_ExternalDataCountColumnHeader });
            _propertiesInfo.Add(new ExternalDataPropertyInfo { KeyName = LinkProperties.DisplayVersion.ToString(), DisplayName = Resources.String_ExternalDataVersionColumnHeader });
        }

        /// <summary>
        /// Returns topic Id cupcake article
        /// </summary>
        public string GetTopicId()
        {
            return "ID_COORDINATION_MODEL";
        }

        /// <summary>
        /// Allows the external data type server to ask the user for information necessary to create new external data instances for this server.
        /// </summary>
        /// <param name="doc">The document undergoing the operation.</param>
        /// <param name="isLocal">Whether the external data instance will be local to the model in which it is referencing or not.</param>
        /// <param name="curData">The external data instance currently referenced in the picker. Could be null.</param>
        /// <returns>An external data instance to be used for item picker.</returns>
        public ExternalDataType GetNewExternalDataType(Document doc, bool isLocal, ExternalDataType curData)
        {
            ExternalDataType ret = null;

            if (UIProxy != null)
            {
                ret = UIProxy.GetNewExternalDataType(doc, Id, isLocal, curData);
                CacheAddedExternalDataType(ret);
            }

            // The value returned from this should always be a valid ExternalDataType
            if (null == ret)
                ret = new ExternalDataType(Guid.Empty, Guid.Empty, new Dictionary<string, string>());

            return ret;
        }
        private void CacheAddedExternalDataType(ExternalDataType edt)
        {
            if (edt != null)
            {
                CacheData cache = null;
                _loadedDrawings.TryGetValue(edt.DataSource, out cache);
                if (cache == null)
                {
                    _loadedDrawings.Add(edt.DataSource, new CacheData
                    {
                        extDataTypeId = edt.Id,
                        drawing = null,
                        DataSource = edt.DataSource,
                    });
                }
                else
                {
                    // use the cached extDataTypeId only in case if is not already added...
                    edt.Id = cache.extDataTypeId;
                 }

                var pathType = edt.GetProperty(LinkProperties.PathType.ToString());
                var isCloud = pathType.Equals("Cloud");
                if (isCloud)
                {
                    // remove versions for the model to be refreshed on new query
                    string strProjectId = edt.GetProperty(LinkProperties.ProjectId.ToString());
                    string strItemId = edt.GetProperty(LinkProperties.ItemId.ToString());
                    if (!string.IsNullOrEmpty(strProjectId) && !string.IsNullOrEmpty(strItemId))
                        _cloudModelVersionsDataCache.RemoveData(strProjectId, strItemId);

                    // validate the region of the cloud model now or it will become invalid later
                    string strRegion = edt.GetProperty(LinkProperties.ProjectRegion.ToString());
                    // The region is recorded now, keyed by resource root, so later region lookups
                    // by data source still work.
                    if (!string.IsNullOrWhiteSpace(strRegion))
                    {
                        // retain a cache dictionary of data sources with project regions
                        // because the data sources contain resource roots... just add here those
                        string strResourceRoot = GetResourceRootFromDataSource(edt.DataSource);
                        _dataSourcesRegions[strResourceRoot] = strRegion;
                    }
                }
            }
        }
        /// <summary>
        /// Create a new external data type by creating a direct request using the provided arguments
        /// </summary>
        /// <param name="doc">Document </param>
        /// <param name="accountId">Id of the account that owns the project with the source file</param>
        /// <param name="projectId">Id of the project that contains the source file</param>
        /// <param name="fileId">File id for the source file</param>
        /// <param name="linkOptions">Options for the new link </param> 
        /// <param name="initialTrf"> Transform for the new link</param>
        /// <param name="exceptionMessage">Exception message if any during the creation</param>
        /// <returns></returns>
        public ExternalDataType GetNewExternalDataType(Document doc, string accountId, string projectId, string fileId, string viewName, CoordinationModelLinkOptions linkOptions, Transform initialTrf, out string exceptionMessage)
        {
            exceptionMessage = string.Empty;
            ExternalDataType ret = new ExternalDataType(Guid.Empty, Guid.Empty, new Dictionary<string, string>());
            try
            {
                ViewData viewData = Utils.ExtractViewData(accountId, projectId, fileId, viewName);

               
                if (viewData != null)
                {
                    viewData.Positioning = (int)linkOptions.Positioning;
                    ret = CreateExternalDataInstanceFromDataSource(doc, _id, viewData);
               
                    if (ret != null && !string.IsNullOrEmpty(ret.DataSource))
                    {
                        if (initialTrf != null)
                        {
                            ret.SetInitialTransform(initialTrf);
                        }
                        CacheAddedExternalDataType(ret);
                    }

                }
            }

            catch (AggregateException ae)
            {
                var fe = ae.Flatten();
                exceptionMessage = fe.InnerException != null ? fe.InnerException.Message : fe.Message;
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message;
            }

            return ret;
            
        }


        /// <summary>
        /// Create a new external data type using a local path
        /// </summary>
        /// <param name="filePath">Full path to NWC or NWF</param>
        /// <param name="doc">Host document</param>
        /// <returns></returns>
        public ExternalDataType GetNewExternalDataType( Document doc, string filePath, CoordinationModelLinkOptions linkOptions, Transform initialTrf)
        {
           
            ExternalDataType ret = null;
            ViewData viewData = CreateViewData(doc, filePath);

            if (viewData != null)
            {
                viewData.Positioning = (int)linkOptions.Positioning;
                ret = CreateExternalDataInstanceFromDataSource(doc, _id, viewData);

            }
            else
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Internal error when extracting data for provided local file.");
            }

            if (ret != null)
            {
                if (initialTrf != null)
                {
                    ret.SetInitialTransform(initialTrf);
                }
                CacheAddedExternalDataType(ret);
            }

            if (ret == null)
            {
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Could not create Coordination Model for the provided local file.");
            }

            return ret;
        }

        private void RemoveDataFromCache(string dataSource)
        {
            if (!string.IsNullOrEmpty(dataSource))
            {
                HashSet<string> dataSources = new HashSet<string>
                {
                    dataSource
                };

                // cleanup all loaded svf files from temp location
                CacheData cd = null;
                _loadedDrawings.TryGetValue(dataSource, out cd);
                if (cd != null)
                {
                    if (cd.drawing != null)
                    {
                        try
                        {
                            // Closed drawings are kept for later Destroy, because a drawing closed
                            // here may still be scheduled for rendering.
                            _drw2BeDestroyed.Add(cd.drawing);
                            cd.drawing.Close();
                        }
                        catch (Exception ex) 
                        {
                            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "15-Jun-2022");
                        }

                        cd.drawing = null;
                    }

                    // clear previously loaded versions of the model
                    if (cd.previousVersionsDataSources.Any())
                    {
                        foreach (var kp in cd.previousVersionsDataSources)
                        {
                            var nd = _drawingsDataCache.GetData(kp.Value);
                            if (nd != null)
                            {
                                dataSources.Add(kp.Value);
                                try
                                {
                                    _drw2BeDestroyed.Add(nd);
                                    nd.Close();
                                }
                                catch (Exception ex)
                                {
                                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "15-Jun-2022");
                                }
                            }
                        }
                    }
                    cd = null;
                }
                _loadedDrawings.Remove(dataSource);

                foreach (var ds in dataSources)
                {
                    _drawingsDataCache.RemoveData(ds);
                }

                // Only local links have a file-cache copy to delete.
                if (PathUtilities.IsPathRooted(dataSource))
                {
                    // only for local links
                    var cache = CoordinationModelDBApplication.GetFileCache();
                    if (cache != null)
                        cache.DeleteCopy(dataSource);
                }
            }
        }
        /// <summary>
        /// The data with which the server is associated is removed from the document...
        /// we would remove this data from a unused data location 
        /// This is not triggered when reloading the link !!!
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        public void DataRemoved(Document doc, ExternalDataType data)
        {
            if (data != null)
            {
                RemoveDataFromCache(data.DataSource);
            }
        }

        private CacheData GetOrSetupNWCDrawing(ExternalDataType data, bool bSetup = true)
        {
            CacheData ret = null;
            _loadedDrawings.TryGetValue(data.DataSource, out ret);
            if (bSetup)
            {
                if (ret == null)
                {
                    ret = new CacheData
                    {
                        extDataTypeId = (data.Id != Guid.Empty) ? data.Id : Guid.NewGuid(),
                        drawing = null,
                        DataSource = data.DataSource,
                    };
                    _loadedDrawings.Add(data.DataSource, ret);
                }

                // The drawing is built at most once per cache entry. After a failed attempt the
                // status is no longer NotSet, so it is not retried here.
                if (ret.drawing == null
                    && ret.DrawingStatus == DrawingCreateStatus.NotSet)
                {
                    // it was removed from cache in previous model data changed events
                    var drw = _drawingsDataCache.GetData(data.DataSource);
                    if (drw == null)
                    {
                        var strRegion = data.GetProperty(LinkProperties.ProjectRegion.ToString());
                        ret.DrawingStatus = CreateNWCDrawingData(data.DataSource, strRegion, out ret.drawing);
                    }
                    else
                    {
                        ret.drawing = drw;
                    }

                    CollectSourceApplicationData(data, ret.drawing);
                }
            }

            return ret;
        }

        private bool isNWCDrawingLoaded(ExternalDataType data, out bool isInCache)
        {
            var cd = GetOrSetupNWCDrawing(data, false);

            isInCache = (cd != null);

            return (isInCache && cd.drawing != null);
        }

        /// <summary>
        /// Main renderring per layer for external data type instance.
        /// This is the hook where native syncronous/blocking dataset/geometry via CPU->GPU rendering drawing calls shall be issued using the external data type information. 
        /// This function is called with SimpleContext as well for HWND drawing too if supported.
        /// </summary>
        /// <param name="doc">The document where External data is referenced.</param>
        /// <param name="view">The view used for drawing.</param>
        /// <param name="displayStyle">DisplayStyle used utilized by the active drawing Context</param>
        /// <param name="data">The external data instance to visualize.</param>
        /// <param name="instanceId">The data instance Id in revit document where it will be displayed </param>
        public void Draw(Document doc, View view, DisplayStyle displayStyle, ExternalDataType data, ElementId instanceId)
        {
            var cd = GetOrSetupNWCDrawing(data, true);
    
            if (cd != null && cd.drawing != null)
            {
                Dictionary<ulong, Autodesk.Revit.DB.Color> objectColorsToUse = null;
                HashSet<ulong> objectsHiddenInRvtView = new HashSet<ulong>();
                Dictionary<string, Dictionary<ulong, Autodesk.Revit.DB.Color>> drawVersionsObjectColors = null;

                Autodesk.Revit.DB.Color defaultTransparentColor = null;
                bool bAnythingSelected = false;
                bool bAnythingPreselected = false;

                Autodesk.Revit.DB.Color defaultColorForModelInstance = null;

                bool visible = true;
                GetInstanceVisibilityGraphicsOverrides(doc, view, instanceId, out visible, out defaultColorForModelInstance);

                // Overrides and color info are not rebuilt while the document saves or
                // synchronizes, or without a view. The scene is still rendered with whatever was
                // gathered so far.
                if (RvtDocumentState.GetState(doc) != null && !RvtDocumentState.GetState(doc).DocSaving
                    && !RvtDocumentState.GetState(doc).DocSynchronizingWithCentral
                    && view != null)
                {
                    // default transparent color is being applied to all hidden objects
                    cd.drawing.OverrideColor(defaultColorForModelInstance);

                    Dictionary<ulong,Autodesk.Revit.DB.Color> objectsColorOverrides;

                    GetObjectsVisibilityGraphicsOverrides(doc, view, data, instanceId, out objectsHiddenInRvtView, out objectsColorOverrides);

                    // no color info for this doc instance
                    if (cd.EDIDocViewObjectColorInfo == null)
                    {
                        cd.EDIDocViewObjectColorInfo = new Dictionary<Document, Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo>>();
                    }

                    Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo> EDIObjColorInfo = null;
                    if (!cd.EDIDocViewObjectColorInfo.TryGetValue(doc, out EDIObjColorInfo))
                    {
                        EDIObjColorInfo = new Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo>();
                    }

                    ExternalDataInstanceViewDrawingInfo edii = null;
                    if (!EDIObjColorInfo.TryGetValue(instanceId, out edii))
                    {
                        edii = new ExternalDataInstanceViewDrawingInfo(instanceId);
                    }

                    if (edii != null)
                    {
                        //we do our coloring, we do not need to have the old color overrides applied
                        edii.RemoveObjectColors(view.Id);

                        // View-override colors apply only when no default temporary color is set.
                        // A temporary coloring session takes precedence.
                        if (edii.DefaultTemporaryColor == null)
                        {
                            objectsColorOverrides = RemoveColoredHiddenObjects(objectsColorOverrides, objectsHiddenInRvtView);
                            if (objectsColorOverrides != null && objectsColorOverrides.Count > 0)
                            {
                                // use graphics overrides colors
                                edii.AddObjectColors(view.Id, objectsColorOverrides);

                                // Each distinct color is registered as a material once before
                                // rendering, and the drawing needs the material in place to paint
                                // with that color.
                                foreach (var clr in objectsColorOverrides.Values.ToHashSet<Autodesk.Revit.DB.Color>())
                                {
                                    cd.drawing.RegisterMaterial(clr);
                                }
                            }
                        }

                        // reset hidden set if short/long edges are disabled
                        // we color the short/long edges but not the objects...
                        // by removing the objects from black list, they'll be rendered and we update back edges to be invisible
                        HashSet<ulong> ignoredObjectsHidden = new HashSet<ulong>();
                        if (objectsHiddenInRvtView.Count > 0)
                        {
                            Autodesk.Revit.DB.TemporaryViewModes temporaryViewModes = view.TemporaryViewModes;
                            // Under reveal-hidden mode the hidden objects are handed over as
                            // ignored instead of hidden, so they render in the reveal color.
                            if (temporaryViewModes != null && temporaryViewModes.RevealHiddenElements)
                            {
                                Autodesk.Revit.DB.Color revealColor = Utilities.GetRevealHiddenElementsColor_AdjustedForBackground();
                                cd.drawing.RegisterMaterial(revealColor);

                                ignoredObjectsHidden = new HashSet<ulong>(objectsHiddenInRvtView);
                                objectsHiddenInRvtView.Clear();
                            }
                        }

                        objectColorsToUse = new Dictionary<ulong, Autodesk.Revit.DB.Color>(edii.GetObjectsColoringForDraw(view.Id, ignoredObjectsHidden, visible));
                        drawVersionsObjectColors = edii.GetObjectsPerVersionColoredInAllViews();

                        if (edii.DefaultTemporaryColor != null)
                        {
                            defaultTransparentColor = new Autodesk.Revit.DB.Color(edii.DefaultTemporaryColor.Red, edii.DefaultTemporaryColor.Green, edii.DefaultTemporaryColor.Blue);
                        }

                        // The camera, clip rectangle and clip planes of this draw are saved per
                        // view. Pick and snap later replay them, and return nothing for a view
                        // that has not been drawn yet.
                        DrawInfo di = new DrawInfo();
                        di.camera = new Autodesk.Revit.DB.DirectContext3D.Camera(DrawContext.GetCamera());
                        di.clipRect = new Rectangle(DrawContext.GetClipRectangle());
                        di.clipPlanes = new List<ClipPlane>(DrawContext.GetClipPlanes());

                        edii.AddDrawInfo(view.Id, di);

                        //update the cache
                        EDIObjColorInfo[instanceId] = edii;
                        cd.EDIDocViewObjectColorInfo[doc] = EDIObjColorInfo;

                        bAnythingSelected = edii.GetSelectedObjects().Any();
                        bAnythingPreselected = edii.GetPreselectedObjects(view.Id).Count > 0;

                    }
                }

                Stopwatch sw = null;
                try
                {
                    if (DumpPerfInJournal)
                    {
                        sw = Stopwatch.StartNew();
                    }

                    // active objects are using active colors
                    if (bAnythingSelected)
                    {
                        cd.drawing.RegisterMaterial(Autodesk.Revit.DB.ColorOptions.GetColorOptions().SelectionColor);
                    }
                    if (bAnythingPreselected)
                    {
                        cd.drawing.RegisterMaterial(Autodesk.Revit.DB.ColorOptions.GetColorOptions().PreselectionColor);
                    }

                    // selected elements from Revit doc are colored by Revit - we should skip them to avoid double coloring and transparency artifacts
                    if (_selectedElementIds.Contains(instanceId))
                    {
                        objectColorsToUse?.Clear();
                        defaultTransparentColor = null;
                    }

                    // A hidden instance gets no default transparent color, so it is not ghosted
                    // either.
                    if (!visible)
                    {
                        defaultTransparentColor = null;
                    }

                    cd.drawing.RenderScene(displayStyle, objectsHiddenInRvtView.ToList(), null, objectColorsToUse, defaultTransparentColor);

                    if (sw != null)
                    {
                        sw.Stop();
                        // ElapsedMilliseconds / 1000 is integer division, so 1999 ms is logged as
                        // 1 second and anything under a second as 0.
                        CoordinationModelDBApplication.WriteJournalComment($"BIM360ExternalDataTypeServer: Time to render objects for {cd.DataSource} : {sw.ElapsedMilliseconds / 1000} seconds.");
                    }

                    // draw objects from previous versions with color
                    if (cd.previousModelVersionsToRender.Count > 0
                        && cd.previousVersionsDataSources.Count > 0
                        && drawVersionsObjectColors != null
                        && drawVersionsObjectColors.Count > 0)
                    {
                        foreach (var previousVersionString in cd.previousModelVersionsToRender)
                        {
                            if (cd.previousVersionsDataSources.TryGetValue(previousVersionString, out var prevVerDataSrc))
                            {
                                var drw = _drawingsDataCache.GetData(prevVerDataSrc);
                                if (drw != null
                                    && drawVersionsObjectColors.TryGetValue(previousVersionString, out var prevVerObjColors)
                                    && prevVerObjColors.Count > 0)
                                {
                                    if (sw != null)
                                    {
                                        sw.Restart();
                                    }

                                    // LMVWORK-5426: filter potentially hidden objects per version and register line colors
                                    List<ulong> objectsHiddenToUse = new List<ulong>();
                                    var prevVerObjColorsToUse = new Dictionary<ulong, Autodesk.Revit.DB.Color>(prevVerObjColors);

                                    // selected elements from Revit doc are colored by Revit - we should skip them to avoid double coloring and transparency artifacts
                                    if (_selectedElementIds.Contains(instanceId))
                                    {
                                        prevVerObjColorsToUse = null;
                                    }

                                    if (prevVerObjColorsToUse != null && prevVerObjColorsToUse.Count > 0)
                                    {
                                        ElementId doctypeId = null;

                                        var e = doc.GetElement(instanceId);
                                        if (e != null)
                                        {
                                            doctypeId = e.GetTypeId();
                                        }
                                        var PerVerObjectKeysColored = new HashSet<ulong>(prevVerObjColorsToUse.Keys);

                                        // determine hidden objects per version colored
                                        foreach (var ulongKey in PerVerObjectKeysColored)
                                        {
                                            var objExtId = cd.getExtId(ulongKey, previousVersionString);
                                            // An object from a previous version is hidden if the
                                            // whole instance is hidden or its category or id is
                                            // hidden in this view. Hidden objects also lose their
                                            // color.
                                            if (visible == false ||
                                                IsElementVisibleAccordingToGraphicsOverrides(doc, view, data, doctypeId, previousVersionString, objExtId) == false)
                                            {
                                                objectsHiddenToUse.Add(ulongKey);
                                                prevVerObjColorsToUse.Remove(ulongKey);
                                            }
                                        }

                                        // check if reveal hidden elements is active
                                        // we color the short/long edges but not the objects...
                                        // by removing the objects from black list, they'll be rendered and we update back edges to be invisible
                                        if (objectsHiddenToUse.Count > 0)
                                        {
                                            Autodesk.Revit.DB.TemporaryViewModes temporaryViewModes = view.TemporaryViewModes;
                                            if (temporaryViewModes != null && temporaryViewModes.RevealHiddenElements)
                                            {
                                                Autodesk.Revit.DB.Color revealColor = Utilities.GetRevealHiddenElementsColor_AdjustedForBackground();
                                                drw.RegisterMaterial(revealColor);

                                                foreach (var hidObj in objectsHiddenToUse)
                                                {
                                                    prevVerObjColorsToUse.Add(hidObj, revealColor);
                                                }
                                                objectsHiddenToUse.Clear();
                                            }
                                        }
                                    }

                                    // The full colored key set of the version is passed as the
                                    // objects to draw, while hiding uses only the filtered list.
                                    drw.RenderScene(displayStyle, objectsHiddenToUse, prevVerObjColors.Keys.ToList(), prevVerObjColorsToUse);

                                    if (sw != null)
                                    {
                                        sw.Stop();
                                        CoordinationModelDBApplication.WriteJournalComment($"BIM360ExternalDataTypeServer: Time to render objects for {prevVerDataSrc} : {sw.ElapsedMilliseconds / 1000} seconds.");
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    string msg = "BIM360ExternalDataTypeServer Draw exception: \n" + e.Message;
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(msg, "John Doe", "2021/07/22");
                }
            }
        }

        Dictionary<ulong, Autodesk.Revit.DB.Color> RemoveColoredHiddenObjects(Dictionary<ulong, Autodesk.Revit.DB.Color> objectColorsVGOverrides, HashSet<ulong> hiddenObjects)
        {
            Dictionary<ulong, Autodesk.Revit.DB.Color>  result = null;
            if (objectColorsVGOverrides != null
                && objectColorsVGOverrides.Count > 0)
            {
                // just consider the visible objects that have custom material attributes
                result = new Dictionary<ulong, Autodesk.Revit.DB.Color>(objectColorsVGOverrides);
                if (hiddenObjects != null && hiddenObjects.Count > 0)
                {
                    foreach (var ho in hiddenObjects)
                    {
                        result.Remove(ho);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method retrieves the bounding box of a coordination model
        /// </summary>
        /// <param name="doc">Document that contains the coordination model</param>
        /// <param name="data">The external data type of the coordination model</param>
        /// <returns>The smallest box which encloses the coordination model geometry</returns>
        public Outline GetOutline(Document doc, View view, ExternalDataType data)
        {
            Outline outline = null;

            var cd = GetOrSetupNWCDrawing(data, true);
            if (cd != null && cd.drawing != null)
            {
                outline = cd.drawing.GetBoundingBox();
            }

            if (null == outline)
            {
                // An outline with min (1e20,…) and max (-1e20,…) is inverted, which marks "no
                // geometry". GetOutlineForSubelements grows it with AddPoint, so the first real
                // point replaces both ends.
                XYZ unsetPoint = new XYZ(1e20, 1e20, 1e20);
                outline = new Outline(unsetPoint, -unsetPoint);
            }

            return outline;
        }
        /// <summary>
        /// This method retrieves the bounding box of subelements of a coordination model
        /// </summary>
        /// <param name="dataSource">The data source of the coordination model</param>
        /// <param name="addedOrModifiedExternalIds">External ids of the subelements in the current version</param>
        /// <param name="deletedExternalIds">External ids of the subelements in the previous version</param>
        /// <param name="prevVersionLabel">The previous version label</param>
        /// <returns>The smallest box which encloses the geometry of the subelements of the coordination model</returns>

        public Outline GetOutlineForSubelements(string dataSource, HashSet<string> addedOrModifiedExternalIds, HashSet<string> deletedExternalIds = null, string prevVersionLabel = null)
        {
            XYZ unsetPoint = new XYZ(1e20,1e20,1e20);
            Outline outline = new Outline(unsetPoint, -unsetPoint);

            CacheData cd = null;
            _loadedDrawings.TryGetValue(dataSource, out cd);
            // With no loaded drawing the inverted outline is returned unchanged, and callers must
            // treat it as empty.
            if (cd == null || cd.drawing == null)
                return outline;

            if (addedOrModifiedExternalIds != null && addedOrModifiedExternalIds.Any())
            {
                Dictionary<string, ulong> objectExtIdsToLmvnwcLinearObject = FindLmvIds(cd, addedOrModifiedExternalIds, null);
                foreach (var kvp in objectExtIdsToLmvnwcLinearObject)
                {
                    Outline ol = cd.drawing.GetObjectBoundingBox(kvp.Value);
                    if (ol != null && !ol.IsEmpty)
                    {
                        outline.AddPoint(ol.MinimumPoint);
                        outline.AddPoint(ol.MaximumPoint);
                    }
                }
            }

            // Deleted objects exist only in the previous version, so their boxes come from that
            // version's drawing. This needs both a version label and a cached drawing for it.
            if (deletedExternalIds != null && deletedExternalIds.Any() && prevVersionLabel != null)
            {
                if (cd.previousVersionsDataSources.TryGetValue(prevVersionLabel, out var prevVerDataSrc))
                {
                    var prevNWCDwg = _drawingsDataCache.GetData(prevVerDataSrc);
                    if (prevNWCDwg != null)
                    {
                        Dictionary<string, ulong> prevVerObjectExtIdsToLmvnwcLinearObject = FindLmvIds(cd, deletedExternalIds, prevVersionLabel);
                        foreach (var kvp in prevVerObjectExtIdsToLmvnwcLinearObject)
                        {
                            Outline ol = prevNWCDwg.GetObjectBoundingBox(kvp.Value);
                            if (ol != null && !ol.IsEmpty)
                            {
                                outline.AddPoint(ol.MinimumPoint);
                                outline.AddPoint(ol.MaximumPoint);
                            }
                        }
                    }
                }
            }

            return outline;
        }

        /// <summary>
        /// Provides the external data type server name. It is viable for server to have multiple external data types. 
        /// This is provided for users to select the data. We shall provide unique names per external data type instance creation. 
        /// This unique name does not need be in the external data type instance, but shall be maintained and stored to having meaning for the same.
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return _title;
        }

        /// <summary>
        /// Provides a set of property names (specific to external data type)which can be used for grouping/schedule purpose
        /// </summary>
        /// <returns>List of defined Properties supported</returns>
        public IList<ExternalDataPropertyInfo> GetTypePropertiesNames()
        {
            return _propertiesInfo;
        }

        #region latest external data function calls

        /// <summary>
        /// Retrieves the latest version of external data for current instance.
        /// This function call is assumed to be synchronous. 
        /// </summary>
        /// <param name="handleTypeId">Element Id of ExternalDataLinkType instance</param>
        /// <param name="currData">Current latest used or referenced data type</param>
        /// <returns>External data type for a latest dataset to be used for external resource reference, or null if current data is up to date</returns>
        public ExternalDataType GetLatestExternalData(ElementId handleTypeId, ExternalDataType currData)
        {
            var retDataTask = Task.Run(
                async () =>
                {
                    var taskret = await GetLatestExternalDataAsync(currData);
                    return taskret;
                });

            // Blocks the calling thread until the service answers, because the interface requires
            // a synchronous result.
            var ret = retDataTask.Result;
            return ret;
        }

        /// <summary>
        /// This function is para functional with External ResourceService: UpdateToLatest when called from ExternalDataType.UpdateToLatestExternalResource.
        /// </summary>
        /// <param name="doc">Document where the handle instance exist</param>
        /// <param name="handleTypeId">Element Id of ExternalDataLinkType instance</param>
        /// <param name="data">Existing current data type to update to the latest independent dataset </param>
        /// <returns>True, if the update succeeds, where UpdateToLatestExternalData returns an updated ExternalDataType; 
        /// Otherwise, returns False (e.g. already latest instance).</returns>
        public bool UpdateToLatestExternalData(Document doc, ElementId handleTypeId, ExternalDataType data)
        {
            bool succeeded = false;
            ExternalDataType ret = GetLatestExternalData(handleTypeId, data);

            if (ret != null)
            {
                succeeded = true; // an updated ExternalDataType is issued

                //update the actual version (if applicable)
                bool isComplete = ExternalDataTypeManager.EndUpdateLinkToLatestExternalData(doc, handleTypeId, ret);

                if (isComplete)
                {
                    // check for model changes and commit as appropriate
                    if (LightboxProxy != null)
                        LightboxProxy.CheckForChangesAndCommit(doc, handleTypeId, ret);

                    var extractedValues = ADPUtils.ExtractAttributesFromExternalDataType(ret, doc);
                    CoordinationModelADPAnalytics.Instance.CollectADPData("CoordModelTypeUpdatedToLatestExternalData", extractedValues, false);
                }
            }

            return succeeded;
        }

        public void RequestUpdateToLatestExternalData(Document doc, ElementId handleTypeId, ExternalDataType data)
        {
            // Runs in the background without waiting. The drawing for new data is built off the
            // main thread, and the change check goes through LightboxProxy.
            Task.Run(
                async () =>
                {
                    await ReloadLatestExternalDataAndCheckForChangesAsync(data, doc, handleTypeId);
                }
                );
        }

        /// <summary>
        /// Called when model changes, we go a last time to the Version URN and build the data source out of it
        /// then we remove the data from cache and we will create a new navis drawing from it
        /// </summary>
        /// <param name="currData"></param>
        /// <returns></returns>
        private async Task ReloadLatestExternalDataAndCheckForChangesAsync(ExternalDataType currData, Document doc, ElementId handleTypeId)
        {
            // do out of the main thread an update of the doc
            var newerData = await GetLatestExternalDataAsync(currData);

            ExternalDataType targetData = newerData;
            if (targetData == null)
            {
                targetData = currData;
            }
            else
            {
                // make sure to add the drawing in the cache here, not on main thread !!!
                // the revit document link update happens next on main thread only if the processed
                // data compares different than the current version... we also
                // update the cache object on main thread assuming this object graph shall have no other
                // further alteration on main thread

                NavisworksDrawing.NavisworksDrawing nd = _drawingsDataCache.GetData(targetData.DataSource);
                if (nd == null)
                {
                    var strRegion = targetData.GetProperty(LinkProperties.ProjectRegion.ToString());
                    CreateNWCDrawingData(targetData.DataSource, strRegion, out nd);
                }

                if (nd != null)
                {
                    _drawingsDataCache.AddData(targetData.DataSource, nd);
                }
            }

            // we need to check for model changes on Navis thread through the Navis external proxy!
            if (LightboxProxy != null)
                await LightboxProxy.CheckForChangesAsync(doc, handleTypeId, targetData);
            else
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Lightbox proxy is missing. Reload latest graphics will fail !", "John Doe", "2021/08/12");
            }
        }

        private async Task<ExternalDataType> GetLatestExternalDataAsync(ExternalDataType currData)
        {
            ExternalDataType newerData = null;

            IDictionary<string, string> pi = currData.GetPropertiesInformation();
            if (pi != null)
            {
                // two mandatory pieces of information: item and product ids
                pi.TryGetValue(LinkProperties.ProjectId.ToString(), out var strProjectId);
                pi.TryGetValue(LinkProperties.ItemId.ToString(), out var strItemId);

                if (!string.IsNullOrWhiteSpace(strProjectId) && !string.IsNullOrWhiteSpace(strItemId))
                {
                    // D/M API must be used to determine changes
                    try
                    {
                        newerData = await CheckItemForNewerData(currData, strProjectId, strItemId);
                    }
                    catch (Exception ex)
                    {
                        string msg = "BIM360ExternalDataTypeServer exception on GetLatestExternalData: \n" + ex.Message;
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(msg, "John Doe", "2021/07/22");
                    }
                }
            }

            return newerData;
        }

        private async Task<ExternalDataType> CheckVersionsForNewerData(LightboxCore.DM.Versions versions, ExternalDataType currData)
        {
            ExternalDataType ret = null;

            if (versions != null
                && versions.Data != null
                && currData != null)
            {
                List<BIMVersion> versionsItems = BIMVersion.GetItems(versions.Data);
                if (versionsItems != null)
                {
                    var currProps = currData.GetPropertiesInformation();
                    if (currProps != null)
                    {
                        currProps.TryGetValue("ViewName", out var strViewName);
                        currProps.TryGetValue(LinkProperties.Version.ToString(), out var strVersion);

                        if (!string.IsNullOrWhiteSpace(strViewName)
                            && !string.IsNullOrWhiteSpace(strVersion))
                        {
                            currProps.TryGetValue(LinkProperties.DisplayVersion.ToString(), out var strDisplayVersion);
                            currProps.TryGetValue(LinkProperties.ProjectRegion.ToString(), out var strRegion);

                            int nCurrVersion = 0;
                            // An unparsable version counts as 0, so any positive service version
                            // is then newer.
                            int.TryParse(strVersion, out nCurrVersion);

                            foreach (BIMVersion ver in versionsItems)
                            {
                                int nThisVersion = ver.VersionNumber;
                                int nThisDisplayVersion = ver.DisplayVersion;

                                // we just search for latest version
                                if (string.IsNullOrEmpty(strDisplayVersion)
                                    || (nThisVersion > nCurrVersion))
                                {
                                    string strBase64VersionId = ver.Base64VersionId;
                                    if (!string.IsNullOrWhiteSpace(strBase64VersionId))
                                    {
                                        // this is still an artifact version... so we need to check the manifest
                                        LightboxCore.Derivatives.Manifest manifest = null;
                                        try
                                        {
                                            manifest = await LightboxCore.Engine.ForgeGateway.GetVersionManifest(strBase64VersionId, strRegion);
                                        }
                                        catch (Exception ex)
                                        {
                                            string msg = "Error obtaining coordination model manifest: \n" + ex.Message;
                                            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(msg, "Alex Poe", "2024/05/27");
                                        }
                                        if (manifest != null)
                                        {
                                            var lDerivResources = Autodesk.CoordinationModelDB.ForgeUtils.DerivativeManifestsUtils.FindRelevantResources(manifest);
                                            if (lDerivResources != null
                                                && lDerivResources.Any())
                                            {
                                                string fileNameToLook = System.IO.Path.GetFileName(currData.DataSource);
                                                // decode in case we have %20 etc in it
                                                fileNameToLook = HttpUtility.UrlDecode(fileNameToLook);

                                                // Just look for matching navis svf file names
                                                foreach (DerivativeResourceInfo dri in lDerivResources)
                                                {
                                                    // Only an .svf derivative with the same file name as
                                                    // the current data source (URL-decoded,
                                                    // case-insensitive) continues the link. Other
                                                    // outputs of the version are ignored.
                                                    string extToCompare = Path.GetExtension(dri.LocalFileName);
                                                    string fileNameToCompare = Path.GetFileName(dri.LocalFileName);
                                                    if ((string.Compare(extToCompare, ".svf", true) == 0)  //LMV-NWC
                                                            && (string.Compare(fileNameToCompare, fileNameToLook, true) == 0)
                                                        )
                                                    {
                                                        Dictionary<string, string> pinew = new Dictionary<string, string>(currProps);
                                                        //update the version (Value converter needed) to allow for proper comparison)
                                                        // we are now comparing the URN required for the Path!
                                                        // keep the automatic update prompt working for both first and last version
                                                        pinew[LinkProperties.Version.ToString()] = nThisVersion.ToString();
                                                        pinew[LinkProperties.DisplayVersion.ToString()] = nThisDisplayVersion.ToString();
                                                        pinew[LinkProperties.VersionUrn.ToString()] = ver.Id;

                                                        ret = new ExternalDataType(currData.Id, currData.ServerId, pinew);
                                                        ret.DisplayName = currData.DisplayName;

                                                        // here to change LMV forge resource root
                                                        // below is the ureplacement base path
                                                        ret.DataSource = ForgeAddresses.GetModelDerivativeBasePath(manifest.Region)?.ToString()
                                                            + strBase64VersionId + "/manifest/" + dri.Urn;

                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The loop stops at the first version that yields data, so the
                                // order in which the service lists versions decides which one is
                                // picked.
                                if (ret != null)
                                {
                                    // retain this info in the cache only here because we need to collect the updates results
                                    currProps.TryGetValue(LinkProperties.ProjectId.ToString(), out var strProjectId);
                                    currProps.TryGetValue(LinkProperties.ItemId.ToString(), out var strItemId);
                                    if (!string.IsNullOrWhiteSpace(strProjectId) && !string.IsNullOrWhiteSpace(strItemId))
                                    {
                                        // retain a cache of versions associated with a model resource
                                        // this cache needs to be invalidated when the item has a new tip version
                                        // in order to invalidate properly when the model changes, we need to update the cache
                                        // somewhere on UI thread if decided by cache, when we update the model data here asynchronously
                                        _cloudModelVersionsDataCache.SetData(strProjectId, strItemId, versionsItems);
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }

        public async Task<ExternalDataType> CheckItemForNewerData(
            ExternalDataType edt, 
            string strProjectId, 
            string strItemId, 
            bool getLatestVersion = true)
        {
            ExternalDataType ret = null;

            // retain the list of categories used by this model
            IList<string> currentModelCategories = edt.GetObjectCategories();

            if (edt != null
                 && !string.IsNullOrEmpty(strProjectId) && !string.IsNullOrEmpty(strItemId))
            {
                ExternalDataType targetData = null;
                try
                {
                    // Always use the versions to check for changes
                    // Lightbox Versions call is no longer dependent on 3L header!

                    IDMApiProxy idm = new DMApiProxy(ForgeAddresses.Environment, Authenticator.GetToken);
                    LightboxCore.DM.Versions versions = await idm.GetItemVersionsAsync(strProjectId, strItemId);
                    var verData = versions?.Data;
                    if (getLatestVersion)
                    {
                        targetData = await CheckVersionsForNewerData(versions, edt);
                    }

                    var pi = edt.GetPropertiesInformation();
                    string strModelViewUrl = string.Empty;

                    if (pi != null)
                    {
                        pi.TryGetValue(LinkProperties.ModelViewUrl.ToString(), out strModelViewUrl);
                    }

                    if (targetData != null)
                    {
                        // when this is not null we have multiple versions and we use the latest one
                        edt = targetData;
                        ret = targetData;
                    }

                    pi = edt.GetPropertiesInformation();
                    if (pi != null)
                    {
                        pi.TryGetValue(LinkProperties.ModelName.ToString(), out var strModelName);
                        pi.TryGetValue(LinkProperties.Version.ToString(), out var strVersion);
                        pi.TryGetValue(LinkProperties.ViewName.ToString(), out var strViewName);
                        pi.TryGetValue(LinkProperties.DisplayVersion.ToString(), out var strProjectVersion);

                        var piNew = new Dictionary<string, string>(pi);

                        string strName = null;
                        string strModelViewName = null;
                        string strVersionUrn = null;
                        string strNewVersionUrn = null;
                        string strNewModelViewUrl = null;
                        string strDataSource = null;
                        HashSet<string> setCategories = null;

                        if (verData != null && !string.IsNullOrEmpty(strVersion))
                        {
                            strName = Utils.GetFileNameForVersion(verData, strVersion);
                            if (!string.IsNullOrEmpty(strName) && !strName.Equals(strModelName))
                            {
                                // we can get the file name from version's defined data representation
                                // so we can also change the distinct model viewer addressof path
                                strModelViewName = strName;
                            }
                        }

                        try
                        {
                            // retain the default data to be used only to configure the path
                            string currentLocationPath = null;
                            pi.TryGetValue(LinkProperties.Path.ToString(), out currentLocationPath);

                            if (string.IsNullOrEmpty(currentLocationPath))
                            {
                                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Invalid Path property for Cloud Coordination Model!", "Jane Roe", "16-Nov-2023");
                            }

                            string strProjectPath = await Utils.GetItemProjectPath(strProjectId, strItemId);
                            strDataSource = UpdateFullPathWithPathInProject(currentLocationPath, strProjectPath);

                            if (verData != null && !string.IsNullOrEmpty(strVersion))
                            {
                                pi.TryGetValue(LinkProperties.VersionUrn.ToString(), out strVersionUrn);
                                if (string.IsNullOrEmpty(strVersionUrn))
                                {
                                    strNewVersionUrn = Utils.GetModelVersionUrn(strProjectId, strVersion, verData);
                                    strVersionUrn = strNewVersionUrn;
                                }

                                pi.TryGetValue(LinkProperties.ProjectRegion.ToString(), out var strRegion);
                                // The model view URL is refetched when it is missing, when the
                                // version changed, or when a new path was computed.
                                if (string.IsNullOrEmpty(strModelViewUrl) || targetData != null || strDataSource != null)
                                {
                                    strNewModelViewUrl = await Utils.GetModelViewVersionHref(strProjectId, strRegion, strVersionUrn, strViewName);
                                }

                                setCategories = await _modelViewObjects.GetOrCacheAllObjectCategories(strProjectId, strRegion, strItemId, strVersionUrn, strProjectVersion, strViewName);
                            }
                        }
                        catch (Exception ex)
                        {
                            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "16-Nov-2023");
                        }

                        bool shouldUpdateData = false;
                        if (!string.IsNullOrEmpty(strDataSource))
                        {
                            piNew[LinkProperties.Path.ToString()] = strDataSource;
                            shouldUpdateData = true;
                        }

                        if (!string.IsNullOrEmpty(strNewModelViewUrl))
                        {
                            piNew[LinkProperties.ModelViewUrl.ToString()] = strNewModelViewUrl;
                            shouldUpdateData = true;
                        }

                        if (!string.IsNullOrEmpty(strModelViewName))
                        {
                            piNew[LinkProperties.ModelName.ToString()] = strModelViewName;
                            shouldUpdateData = true;
                        }

                        if (!string.IsNullOrEmpty(strNewVersionUrn))
                        {
                            piNew[LinkProperties.VersionUrn.ToString()] = strNewVersionUrn;
                            shouldUpdateData = true;
                        }

                        if (setCategories != null)
                        {
                            if (currentModelCategories != null)
                            {
                                // this becomes an update only if we have a diffent resource to view with some new categories
                                if (targetData == null)
                                {
                                    if (currentModelCategories.Count == 0 && setCategories.Count > 0)
                                    {
                                        // fortunately we only update once before users factually decided to link cloud resource
                                        // because the cache is only updated if this operation succeeds...
                                        // It's important we try to update the link type the first time only when we enter the modal page
                                        shouldUpdateData = true;
                                    }
                                }
                                else
                                {
                                    if (!setCategories.SetEquals(currentModelCategories))
                                    {
                                        shouldUpdateData = true;
                                    }
                                }
                            }
                            else
                            {
                                shouldUpdateData = true;
                            }
                        }

                        if (shouldUpdateData)
                        {
                            ret = new ExternalDataType(edt.Id, edt.ServerId, piNew);
                            // The data source of the chosen edt is kept, so a newer version's
                            // source survives while the properties are rebuilt.
                            ret.DataSource = edt.DataSource;

                            if (setCategories != null && setCategories.Count > 0)
                            {
                                ret.SetObjectCategories(setCategories.ToList());
                            }
                            else
                            {
                                // Empty or missing fetched categories fall back to the categories
                                // the model already had.
                                ret.SetObjectCategories(currentModelCategories);
                            }

                            if (!string.IsNullOrEmpty(strModelViewName))
                            {
                                // update the display name when model name changes
                                // assuming location and view name did not change
                                piNew.TryGetValue(LinkProperties.ViewName.ToString(), out var newViewName);
                                piNew.TryGetValue(LinkProperties.Path.ToString(), out var newPath);
                                if (!string.IsNullOrEmpty(newViewName)
                                    && !string.IsNullOrEmpty(newPath))
                                {
                                    string newModelLinkName = GetLinkModelNameDisplayString(strModelViewName, newViewName);
                                    ret.DisplayName = string.Format("{0}/{1}", newPath, newModelLinkName);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(ex.Message, "Jane Roe", "16-Nov-2023");
                }
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Query for status of cloud model stream - we return ExternalDataTypeStatus.Loaded for all non-cloud models
        /// </summary>
        /// <param name="doc">Document that holds a link instance using this external data type (its Id is provided below).</param>
        /// <param name="handleTypeId">The external data type instance id in the document where this hook is called from. This is the handle type Id in the provided document.</param>
        /// <param name="edt">External data type for which status is querried. This data is cached and the provided clone is for easy access.</param>
        /// <returns>Loaded, In Error or Missing status information</returns>
        public ExternalDataTypeStatus GetStatus(Document doc, ElementId handleTypeId, ExternalDataType edt)
        {
            var isLoaded = IsLinkLoaded(doc, handleTypeId);
            var ret = isLoaded ? ExternalDataTypeStatus.Loaded : ExternalDataTypeStatus.Unloaded;

            if (isLoaded)
            {
                var cd = GetOrSetupNWCDrawing(edt, false);
                if (cd != null)
                {
                    // A loaded link is downgraded to Missing or InError only from the recorded
                    // drawing status. NotSet and Success keep Loaded.
                    switch (cd.DrawingStatus)
                    {
                        case DrawingCreateStatus.NotFound: ret = ExternalDataTypeStatus.Missing; break;
                        case DrawingCreateStatus.Error: ret = ExternalDataTypeStatus.InError; break;
                        default: break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Check if the current link is loaded 
        /// </summary>
        /// <param name="doc">Current document</param>
        /// <param name="handleTypeId">Revit file that we will check </param>
        /// <returns>Returns if the Coordination Model link is loaded (i.e. not in Unloaded state).</returns>
        public static bool IsLinkLoaded(Document doc, ElementId handleTypeId)
        {
            bool isLoaded = false;
            if (ElementId.InvalidElementId != handleTypeId)
            {
                var edt = doc.GetElement(handleTypeId);
                if (edt != null)
                {
                    var param = edt.get_Parameter(BuiltInParameter.EXTERNAL_SERVICE_ID);
                    // EXTERNAL_SERVICE_ID stays at 0 or below while the link type is unloaded, so
                    // only a positive value counts as loaded.
                    isLoaded = param.AsInteger() > 0;
                }
            }

            return isLoaded;
        }

        /// <summary>
        /// The method that retrieves serverId (e.g GoogleDriveId), will be called internally by our framework. 
        /// This is no longer required API to be member of IExternalDataTypeServer interface.
        /// </summary>
        /// <returns>Id associated with this server</returns>
        public Guid GetServerId()
        {
            return Id;
        }

        /// <summary>
        /// Each server must provide a service Id specifying what is the type of external service that it handles.
        /// This API ensure that for the provided external service the uniqueness of delegation execution. Thus, 
        /// for the instance a server registered in the external service is to be called once during the Revision Update operation, etc. 
        /// </summary>
        /// <returns>Returns external service id specifying what the server is used for. It contains Type (Reference, Data) and unique Guid.</returns>
        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.ExternalDataTypeService;
        }

        /// <summary>
        /// Provides the vendor ID which is typically the manufacturer/company name.
        /// </summary>
        /// <returns>The vendor ID</returns>
        public string GetVendorId()
        {
            return "Autodesk";
        }
        /// <summary>
        /// Provides a detail description about the external topic source
        /// </summary>
        /// <returns>Server external data service description</returns>
        public string GetDescription()
        {
            return "Cloud models views links provider";
        }


        #region picking elements methods
        /// <summary>
        /// Given a location (x,y) in pixels, this method returns the list of unique keys associated to elements found 
        /// under this screen location within a provided camera aperture specified by pickEps
        /// </summary>
        /// <param name="doc">Document where the <paramref name="data"> is referenced via the default instance provided </param>
        /// <param name="view">The View being utilized to determine pick settings</param>
        /// <param name="data">ExternalDataType of the data instance provided when called is called for performing a pick point</param>
        /// <param name="instanceId">The handleTypeId for the datatype being requested</param>
        /// <param name="xCoord">Pick position  along horizontal axis measured in pixels</param>
        /// <param name="yCoord">Pick position along vertical axis measured in pixels</param>
        /// <param name="pickEps">Pick aperture in pixels</param>
        /// <returns>List of unique keys for the picked elements where this list shall provide reproducible values per queried resource. </returns>
        public IList<int> PickPoint(Document doc, View view, ExternalDataType data, ElementId instanceId, int xCoord, int yCoord, double pickEps)
        {
            return Pick(doc, view, data, instanceId, xCoord, yCoord, xCoord, yCoord, pickEps);
        }

        public IList<int> PickBox(Document doc, View view, ExternalDataType data, ElementId instanceId, int xCoordMin, int yCoordMin, int xCoordMax, int yCoordMax)
        {
            return Pick(doc, view, data, instanceId, xCoordMin, yCoordMin, xCoordMax, yCoordMax, 0);
        }

        public IList<int> PickPolygon(Document doc, View view, ExternalDataType data, ElementId instanceId, IList < Autodesk.Revit.DB.UV> screenPolygonPoints, bool selectInside)
        {
            return new int[] { };
        }

        public IList<int> SelectBySketchCurves(Document doc, ExternalDataType data, ElementId instanceId, IList<IList<XYZ>> curveLoopPoints)
        {
            return new int[] { };
        }
        #endregion

        #region Pick methods ( private )

        private IList<int> Pick(Document doc, View view, ExternalDataType data, ElementId instanceId,
            int xCoordMin, int yCoordMin, int xCoordMax, int yCoordMax,
            double pickEps)
        {
            IList<int> result = new List<int>();
            CacheData cd = GetOrSetupNWCDrawing(data, false);

            if (cd != null && cd.drawing != null)
            {
                // The pixel aperture is scaled down by 10^4 and floored at DOUBLE_EPS. A point
                // pick with pickEps 5 uses 0.0005, while a box pick passes 0 and uses 1e-9.
                double eps = Math.Max(pickEps*0.0001, DOUBLE_EPS);

                //get the active draw info for current view
                var drawInfo = cd.GetDrawInfo(doc, view, instanceId);
                if (drawInfo != null)
                {
                    var pickedObjects = cd.drawing.Pick(drawInfo.camera, drawInfo.clipRect, drawInfo.clipPlanes, xCoordMin, yCoordMin, xCoordMax, yCoordMax, eps);
                    foreach (var id in pickedObjects)
                    {
                        int objKey = cd.getOrAddIdMapping(id);
                        if (objKey >= 0)
                        {
                            result.Add(objKey);
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        #region Color overrides methods

        /// <summary>
        /// This function is used internally by Storyboarding App. We do not need to query the ResourceSerive for this call.
        /// select the objects of interest whose keys are provided in the xref and color this object selection with the provided color value.
        /// if a wrong object key or set of object keys is provided, an InvalidOperationalException is raised.
        /// </summary>
        /// <param name="data">The xref data of the referenced external data instance </param>
        /// <param name="objectKeyIds">The list of keys associated with elements for the provided resource. </param>
        /// <param name="color">The materials with this override color shall be color the objects. </param>
        /// <returns>Success, if query succeds, otherwise error code discussing the issues encountered</returns>
        public bool OverrideGraphicsColor(Document doc, View view, ExternalDataType data, ElementId instanceId, IList<int> objectKeyIds, Autodesk.Revit.DB.Color color)
        {
            bool succeeded = false;
            var cd = GetOrSetupNWCDrawing(data, false);
            if (cd != null)
            {
                // convert internal client keys to navis object ids
                HashSet<ulong> objectLmvIds = new HashSet<ulong>(
                    objectKeyIds.Select(objKey => cd.getLmvId(objKey))
                    );

                succeeded = OverrideGraphicsColor(doc, view, data, instanceId, objectLmvIds, new GraphicsData() { overrideColor = color });
            }

            return succeeded;
        }
        public bool OverrideGraphicsColor(Document doc, View view, ExternalDataType data, ElementId instanceId, HashSet<ulong> objectLmvIds, GraphicsData gd, string prevModelVersionLabel = null)
        {
            bool colored = false;
            var cd = GetOrSetupNWCDrawing(data, false);
            if (cd == null || cd.drawing == null)
            {
                return colored;
            }

            if (gd == null)
                return colored;

            Autodesk.Revit.DB.Color color = gd.overrideColor;

            if (objectLmvIds == null
                || !objectLmvIds.Any()
                || color == null)
            {
                return colored;
            }

            if (cd.EDIDocViewObjectColorInfo == null)
            {
                cd.EDIDocViewObjectColorInfo = new Dictionary<Document, Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo>>();
            }

            Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo> EDIObjColorInfo = null;
            if (!cd.EDIDocViewObjectColorInfo.TryGetValue(doc, out EDIObjColorInfo))
            {
                EDIObjColorInfo = new Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo>();
            }

            ExternalDataInstanceViewDrawingInfo edii = null;
            if (!EDIObjColorInfo.TryGetValue(instanceId, out edii))
            {
                edii = new ExternalDataInstanceViewDrawingInfo(instanceId);
            }

            Dictionary<ulong, Autodesk.Revit.DB.Color> objectsColor = new Dictionary<ulong, Autodesk.Revit.DB.Color>();
            foreach (var objKey in objectLmvIds)
            {
                // Ids of 0 or less are dropped, because 0 is what an unmapped key converts to.
                if (objKey > 0)
                {
                    objectsColor[objKey] = color;
                }
            }

            if (string.IsNullOrEmpty(prevModelVersionLabel))
            {
                // ULONG_MAX stands for Invalid View All filter allows me to idientify the link type paintings for ghosting when switching on SC
                ElementId targetViewId = (view != null) ? view.Id : ElementId.InvalidElementId;
                colored = edii.AddObjectColors(targetViewId, objectsColor);
            }
            else
            {
                // Colors for a previous version count as applied even before that version's
                // drawing exists. The drawing's material is registered only if it is already
                // cached.
                edii.AddObjectColorsForVersion(objectsColor, prevModelVersionLabel);
                colored = true;
            }

            // set default transparent color for all objects not colored
            if (gd.defaultColor != null)
            {
                edii.DefaultTemporaryColor = gd.defaultColor;

                // Transparency values outside 0..1 are ignored and leave the previous setting in
                // place. Reset uses -1 to mean "unset".
                if (gd.defaultColorTransparency >= 0.0 && gd.defaultColorTransparency <= 1.0)
                {
                    edii.DefaultTemporaryTransparency = gd.defaultColorTransparency;
                }
            }

            // set transparency for temporary color
            if (gd.overrideColorTransparency >= 0.0 && gd.overrideColorTransparency <= 1.0)
            {
                edii.TemporaryTransparency = gd.overrideColorTransparency;
            }

            EDIObjColorInfo[instanceId] = edii;
            cd.EDIDocViewObjectColorInfo[doc] = EDIObjColorInfo;

            if (colored)
            {
                if (string.IsNullOrEmpty(prevModelVersionLabel))
                {
                    // the color ove rides to be active... first time material registration
                    cd.drawing.RegisterMaterial(color, edii.TemporaryTransparency);

                    if (edii.DefaultTemporaryColor != null)
                    {
                        cd.drawing.RegisterMaterial(edii.DefaultTemporaryColor, edii.DefaultTemporaryTransparency);
                    }
                }
                else
                {
                    if (cd.previousVersionsDataSources.TryGetValue(prevModelVersionLabel, out string prevVerDataSrc))
                    {
                        var drw = _drawingsDataCache.GetData(prevVerDataSrc);
                        if (drw != null)
                        {
                            drw.RegisterMaterial(color, edii.TemporaryTransparency);
                        }

                        // Marks the version for Draw to render alongside the current model.
                        cd.previousModelVersionsToRender.Add(prevModelVersionLabel);
                    }
                }
            }

            return colored;
        }

        /// <summary>
        /// This unsets and removes all color overrides associated with the queried resource objects only the ones whose keys are provided through the input argument.
        /// This function is used internally. We do not need to query the ResourceSerive for this call.
        /// </summary>
        /// <param name="data">The xref data of the referenced external data instance </param>
        /// <param name="objectKeyIds">The list of keys of the objects to be retained. This can be null or empty meaning: remove all colors associated with this external data type instance.</param>
        public bool ResetGraphicsColorOverride(Document doc, View view, ExternalDataType data, ElementId instanceId, IList<int> objectKeyIds)
        {
            bool colorReset = false;
            var cd = GetOrSetupNWCDrawing(data, false);

            if (cd == null || cd.drawing == null)
            {
                return colorReset;
            }

            //we always need to reset the doc info
            if (cd.EDIDocViewObjectColorInfo == null)
            {
                return colorReset;
            }

            Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo> EDIObjColorInfo = null;
            if (cd.EDIDocViewObjectColorInfo.TryGetValue(doc, out EDIObjColorInfo))
            {
                ExternalDataInstanceViewDrawingInfo edii = null;
                if (EDIObjColorInfo.TryGetValue(instanceId, out edii))
                {
                    List<ulong> objectLmvIds = null;
                    // A null or empty key list removes all colors of this instance, not none of
                    // them.
                    if (objectKeyIds != null && objectKeyIds.Count > 0)
                    {
                        // Retrieves objectKeys from what is currently stored within color info
                        // then convert them to lmv ids - use the correct computed ext ids
                        objectLmvIds = new List<ulong>();
                        foreach (var objKey in objectKeyIds)
                        {
                            ulong extId = cd.getLmvId(objKey);
                            if (extId > 0)
                            {
                                objectLmvIds.Add(extId);
                            }
                        }
                    }

                    // Clear overriden color in both all views or active view (for temporary overrides)
                    ElementId targetViewId = (view != null) ? view.Id : null;
                    colorReset = edii.RemoveObjectColors(targetViewId, objectLmvIds);

                    // clear all versions in single overlternative mode
                    if (null == targetViewId)
                    { 
                        colorReset |= edii.RemoveAllObjectColorsForAllVersions();
                        cd.previousModelVersionsToRender.Clear();
                    }

                    // reset default transparent colors
                    edii.DefaultTemporaryColor = null;
                    edii.DefaultTemporaryTransparency = -1;

                    // reset override color transparency
                    edii.TemporaryTransparency = -1;
                }
            }

            return colorReset;
        }
        #endregion

        /// <summary>
        /// called only when the element instance in the model is deleted
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="dataSource"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public bool RemoveColorOverrides(Document doc, string dataSource, ElementId instanceId)
        {
            bool colorRemoved = false;
            CacheData cd = null;
            _loadedDrawings.TryGetValue(dataSource, out cd);
            if (cd == null || cd.drawing == null)
            {
                return false;
            }

            //we always need to reset the doc info
            if (cd.EDIDocViewObjectColorInfo == null)
            {
                return false;
            }

            Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo> EDIObjColorInfo = null;
            if (cd.EDIDocViewObjectColorInfo.TryGetValue(doc, out EDIObjColorInfo))
            {
                colorRemoved = EDIObjColorInfo.Remove(instanceId);
                // When the last colored instance of this document goes, no previous version needs
                // drawing any more.
                if (EDIObjColorInfo.Count == 0)
                {
                    // reset all versions displayed too
                    cd.previousModelVersionsToRender.Clear();
                }
            }

            return colorRemoved;
        }

        #region selected / preselected elements from Coordination Model

        /// <summary>
        /// This function is used internally by Storyboarding App for our case. We do not need to query the ResourceSerive for this call.
        /// Called by the Autodesk.Navisworks.Api.Application when a Revit External Data instance is selected from the Selection window. 
        /// </summary>
        /// <param name="doc">The Revit document that holds this instance of the data type server</param>
        /// <param name="data">External Data typefor this instane where this function was called</param>
        /// <param name="instanceId">The unique instance in the Revit doc where this hook is called from</param>
        /// <param name="objectKeyIds">objectkeys</param>
        /// <returns>bool variable where:
        /// true - active property of the Revit element has been set;
        /// false - active property of the Revit element has not been set (e.g. elements are not available due to having been filtered).</returns>
        public bool Selected(bool selected, Document doc, ExternalDataType data, ElementId instanceId, IList<int> objectKeyIds)
        {
            bool succeeded = false;
            CacheData cd = GetOrSetupNWCDrawing(data, false);
            if (cd == null || cd.drawing == null)
            {
                return succeeded;
            }

            if (selected)
            {
                // only supporting active selection for all Revit views
                // objectKeyIds can never be null or empty
                if (objectKeyIds == null || objectKeyIds.Count < 1)
                {
                    return succeeded;
                }

                if (cd.EDIDocViewObjectColorInfo == null)
                {
                    cd.EDIDocViewObjectColorInfo = new Dictionary<Document, Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo>>();
                }

                Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo> EDIObjColorInfo = null;
                if (!cd.EDIDocViewObjectColorInfo.TryGetValue(doc, out EDIObjColorInfo))
                {
                    EDIObjColorInfo = new Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo>();
                }

                ExternalDataInstanceViewDrawingInfo edii = null;
                if (!EDIObjColorInfo.TryGetValue(instanceId, out edii))
                {
                    edii = new ExternalDataInstanceViewDrawingInfo(instanceId);
                }

                HashSet<ulong> objectLmvIds = new HashSet<ulong>();
                foreach (var objKey in objectKeyIds)
                {
                    ulong lmvId = cd.getLmvId(objKey);
                    if (lmvId > 0)
                    {
                        objectLmvIds.Add(lmvId);
                    }
                }

                succeeded = edii.AddSelectedObjects(objectLmvIds);
                EDIObjColorInfo[instanceId] = edii;
                cd.EDIDocViewObjectColorInfo[doc] = EDIObjColorInfo;

                if (succeeded)
                {
                    // register selection color
                    cd.drawing.RegisterMaterial(Autodesk.Revit.DB.ColorOptions.GetColorOptions().SelectionColor);
                }
            }
            else
            {
                if (cd.EDIDocViewObjectColorInfo == null)
                {
                    return succeeded;
                }

                Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo> EDIObjColorInfo = null;
                if (cd.EDIDocViewObjectColorInfo.TryGetValue(doc, out EDIObjColorInfo))
                {
                    ExternalDataInstanceViewDrawingInfo edii = null;
                    if (EDIObjColorInfo.TryGetValue(instanceId, out edii))
                    {
                        HashSet<ulong> objectLmvIds = null;
                        if (objectKeyIds != null && objectKeyIds.Count > 0)
                        {
                            objectLmvIds = new HashSet<ulong>();
                            foreach (var objKey in objectKeyIds)
                            {
                                ulong lmvId = cd.getLmvId(objKey);
                                if (lmvId > 0)
                                {
                                    objectLmvIds.Add(lmvId);
                                }
                            }
                        }

                        // if no keys are passed, remove all selected objects
                        succeeded = edii.RemoveSelectedObjects(objectLmvIds);
                    }
                }
            }

            return succeeded;
        }

        /// <summary>
        /// This function is used internally by Storyboarding App for our case. We do not need to query the ResourceSerive for this call.
        /// Called by the Autodesk.Navisworks.Api.Application when a Revit External Data instance is preselected from the Selection window. 
        /// </summary>
        /// <param name="doc">Active Revit document</param>
        /// <param name="view">Active Revit View</param>
        /// <param name="data">External Data instance attached to the Revit element currently being active</param>
        /// <param name="instanceId">The unique instance in the Revit doc where this hook is called from</param>
        /// <param name="objectKeyIds">objectkeys</param>
        /// <returns>bool variable where:
        /// True - preselected property of the Revit element has been set;
        /// False - preselected property of the Revit element has not been set ( e.g. elements are not available due to having been filtered).</returns>
        public bool Preselected(bool preselected, Document doc, View view, ExternalDataType data, ElementId instanceId, int objectKeyId)
        {
            bool succeeded = false;
            CacheData cd = GetOrSetupNWCDrawing(data, false);
            if (cd == null || cd.drawing == null)
            {
                return succeeded;
            }

            // only supporting active pre selection on Revit view
            if (view == null || ElementId.InvalidElementId == view.Id)
            {
                return succeeded;
            }

            if (preselected)
            {
                if (cd.EDIDocViewObjectColorInfo == null)
                {
                    cd.EDIDocViewObjectColorInfo = new Dictionary<Document, Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo>>();
                }

                Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo> EDIObjColorInfo = null;
                if (!cd.EDIDocViewObjectColorInfo.TryGetValue(doc, out EDIObjColorInfo))
                {
                    EDIObjColorInfo = new Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo>();
                }

                ExternalDataInstanceViewDrawingInfo edii = null;
                if (!EDIObjColorInfo.TryGetValue(instanceId, out edii))
                {
                    edii = new ExternalDataInstanceViewDrawingInfo(instanceId);
                }

                // only preselect one object at a time
                ulong objectLmvId = 0;
                objectLmvId = cd.getLmvId(objectKeyId);

                if (objectLmvId > 0)
                {
                    succeeded = edii.AddPreselectedObject(view.Id, objectLmvId);
                }

                EDIObjColorInfo[instanceId] = edii;
                cd.EDIDocViewObjectColorInfo[doc] = EDIObjColorInfo;

                if (succeeded)
                {
                    // register preselection color
                    cd.drawing.RegisterMaterial(Autodesk.Revit.DB.ColorOptions.GetColorOptions().PreselectionColor);
                }
            }
            else
            {
                if (cd.EDIDocViewObjectColorInfo == null)
                {
                    return succeeded;
                }

                Dictionary<ElementId, ExternalDataInstanceViewDrawingInfo> EDIObjColorInfo = null;
                if (cd.EDIDocViewObjectColorInfo.TryGetValue(doc, out EDIObjColorInfo))
                {
                    ExternalDataInstanceViewDrawingInfo edii = null;
                    if (EDIObjColorInfo.TryGetValue(instanceId, out edii))
                    {
                        // only preselect one object at a time
                        ulong objectLmvId = 0;
                        objectLmvId = cd.getLmvId(objectKeyId);
                        if (objectLmvId > 0)
                        {
                            succeeded = edii.RemovePreselectedObject(view.Id, objectLmvId);
                        }
                    }
                }
            }

            return succeeded;
        }

        #endregion

        #region element P/P methods
        /// <summary>
        /// This function is used internally by Storyboarding App for our case. We do not need to query the ResourceSerive for this call.
        /// This method is triggered somewhere internally from revit UI elements interface following a UI Element 
        /// selection from the UI interface in which case we need to return all the Properites/Attributes associated 
        /// with the selected geometry. When calling this typpe of method the developer shall collect all revelant 
        /// metadata information associated with each entity defining the source dataset. 
        /// </summary>
        /// <param name="data">External Data Type instance in which context this operation is performed</param>
        /// <returns>A dictionary which links categories of information with its corresponding properties</returns>
        public IList<ExternalDataPropertyInfo> GetAllParameters(ExternalDataType data)
        {
            IList<ExternalDataPropertyInfo> ret = new List<ExternalDataPropertyInfo>();
            var cd = GetOrSetupNWCDrawing(data, true);
            if (cd != null && cd.drawing != null)
            {
                Stopwatch sw = null;
                if (DumpPerfInJournal)
                {
                    sw = Stopwatch.StartNew();
                }

                cd.drawing.GetAllParametersInfo(Resources.String_NameCategoryTitle, ref ret);

                if (sw != null)
                {
                    sw.Stop();
                    CoordinationModelDBApplication.WriteJournalComment($"BIM360ExternalDataTypeServer: Time to get {ret?.Count()} parameters information : {sw.ElapsedMilliseconds / 1000} seconds.");
                }

                if (DumpParamsInFile)
                {
                    var propsInfo = data.GetPropertiesInformation();
                    propsInfo.TryGetValue(LinkProperties.ItemId.ToString(), out var strItemId);

                    // The item id is hashed so the dump file name does not expose it. Only the
                    // SHA-256 hex digest is used.
                    string strHashedItemId = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(strItemId)));

                    string strFileName = string.Format("params_{0}.txt", strHashedItemId);
                    using (StreamWriter wr = new StreamWriter(strFileName))
                    {
                        foreach (var i in ret)
                        {
                            wr.WriteLine($"[{i.CategoryName}]_[{i.KeyName}]_[{i.CategoryDisplayName}]_[{i.DisplayName}]");
                        }
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// This function is used internally by Storyboarding App for our case. We do not need to query the ResourceSerive for this call.
        /// This method is triggered whenever a UI element is selected from the UI interface through Revit External Data Type Element Selector. 
        /// </summary>
        /// <param name="data">External Data instance type</param>
        /// <param name="objectKey">Element Key used by the external data type server </param>
        /// <returns>A dictionary which links categories of information with its corresponding properties</returns>
        public IList<ExternalDataPropertyInfo> GetObjectParameters(ExternalDataType data, int objectKey)
        {
            IList<ExternalDataPropertyInfo> ret = new List<ExternalDataPropertyInfo>();
            var cd = GetOrSetupNWCDrawing(data, false);
            if (cd != null && cd.drawing != null)
            {
                ulong objectLmvId = cd.getLmvId(objectKey);

                // get parameters list from the dynamically obtained BimElement for instance key
                cd.drawing.GetObjectParametersInfo(objectLmvId, Resources.String_NameCategoryTitle, ref ret);
            }

            return ret;
        }
        /// <summary>
        /// This function is used internally by Storyboarding App for our case. We do not need to query the ResourceSerive for this call.
        /// This method is defined to allow the developers using the external data type infrastructure to easily query certain properties value. 
        /// The implementation shall just be leveraging the above collected parameter server associated with selected Geometry/Entity. 
        /// </summary>
        /// <param name="data">External Data instance type</param>
        /// <param name="objectKey">Element Key used by the external data type server </param>
        /// <param name="paramCategory">The Category name associated with the req property/parameter</param>
        /// <param name="paramInternalName">The Property key for which the value is querried</param>
        /// <returns>Returns the property value for the selected element Key</returns>
        public string GetParameterValue(ExternalDataType data, int objectKey, string paramCategory, string paramInternalName)
        {
            string returnValue = string.Empty;
            var cd = GetOrSetupNWCDrawing(data, false);
            if (cd != null && cd.drawing != null)
            {
                ulong objectLmvId = cd.getLmvId(objectKey);

                // get single parameter value
                returnValue = cd.drawing.GetObjectParameterValue(objectLmvId, paramCategory, paramInternalName);
            }

            return returnValue;
        }

        #endregion

        #region element m/p methods

        /// <summary>
        /// This function is used internally by Storyboarding App for our case. We do not need to query the ResourceSerive for this call.
        /// This function maps the client key to the resource geometry object id
        /// </summary>
        /// <param name="data">External data instance info</param>
        /// <param name="objectKey">The key used by the revit to address geometry within coordination model instance</param>
        /// <returns>Object id mapped for the object key whose value is valid only for this session /document instance
        /// and can't be used on other documents or for other resources</returns>
        public string GetExternalObjectId(ExternalDataType data, int objectKey)
        {
            string extId = string.Empty;
            var cd = GetOrSetupNWCDrawing(data, false);
            if (cd != null && cd.drawing != null)
            {
                // is this ulong value persistent enough to not be influenced by Navis version changes between save/load
                // so that it can be use in dataset change requests ???
                extId = cd.getLmvId(objectKey).ToString();
            }

            return extId;
        }
        /// <summary>
        /// Get the original external object id
        /// </summary>
        /// <param name="data">External data instance definition</param>
        /// <param name="objectKey">The key used by the revit to address geometry within coordination model instance</param>
        /// <returns>The object id mapped for the object key, globally unique</returns>
        public string GetExternalObjectOriginalId(ExternalDataType data, int objectKey)
        {
            string originalExternalId = string.Empty;
            var cd = GetOrSetupNWCDrawing(data, false);
            if (cd != null && cd.drawing != null)
            {
                ulong lmvId = cd.getLmvId(objectKey);
                originalExternalId = cd.drawing.GetObjectExternalId(lmvId);
            }

            return originalExternalId;
        }

        public int GetObjectKey(ExternalDataType data, string originalExternalId)
        {
            int ret = -1;
            var cd = GetOrSetupNWCDrawing(data, false);
            if (cd != null)
            {
                // check if already added
                ret = cd.getObjectKey(originalExternalId);
                if (ret == -1)
                {
                    // Unknown external ids are resolved against the drawing and given a new key,
                    // so a second lookup finds them. -1 remains only when the drawing has no such
                    // object.
                    UpdateExternalIdsMapping(data, new List<string>{originalExternalId});

                    ret = cd.getObjectKey(originalExternalId);
                }
            }

            return ret;
        }

        public Dictionary<string, int> FindObjectKeys(ExternalDataType data, HashSet<string> originalExternalIds, string prevVersionLabel = null)
        {
            Dictionary<string, int> objOrigExtIdsToObjKey = new Dictionary<string, int>();

            var cd = GetOrSetupNWCDrawing(data, false);
            if (cd != null)
            {
                // build mapping if not added earlier
                UpdateExternalIdsMapping(data, new List<string>(originalExternalIds), prevVersionLabel);

                // check if already added
                foreach (var externalId in originalExternalIds)
                {
                    var objKey = cd.getObjectKey(externalId);
                    if (objKey != -1)
                    {
                        objOrigExtIdsToObjKey.Add(externalId, objKey);
                    }
                    else
                    {
                        //can happen if tree was changed in navisworks app and external ids are no longer available...
                        CoordinationModelDBApplication.WriteJournalComment("BIM360ExternalDataTypeServer: Could not map external object id  " + externalId + " to subelement key.");
                    }
                }
            }

            return objOrigExtIdsToObjKey;
        }

        public Dictionary<string, ulong> FindLmvIds(ExternalDataType data, HashSet<string> originalExternalIds, string prevVersionLabel = null)
        {
            var cd = GetOrSetupNWCDrawing(data, false);
            return FindLmvIds(cd, originalExternalIds, prevVersionLabel);
        }

        private Dictionary<string, ulong> FindLmvIds(CacheData cd, HashSet<string> originalExternalIds, string prevVersionLabel = null)
        {
            Dictionary<string, ulong> objectExtIdsToLmvnwcLinearObject = new Dictionary<string, ulong>();

            if (cd != null)
            {
                HashSet<string> externalIdsNeedingMapping = new HashSet<string>();

                // check if already added
                foreach (var externalId in originalExternalIds)
                {
                    ulong lmvId = 0;
                    if (cd.getLmvId(externalId, out lmvId, prevVersionLabel))
                    {
                        objectExtIdsToLmvnwcLinearObject[externalId] = lmvId;
                    }
                    else
                    {
                        externalIdsNeedingMapping.Add(externalId);
                    }
                }

                // build mapping if not added earlier
                if (externalIdsNeedingMapping.Any())
                {
                    var externalIdsMapping = GetLmvIdsFromNavisDrawing(cd, externalIdsNeedingMapping, prevVersionLabel);
                    // Ids missing from the drawing stay absent from the result, and callers must
                    // not expect one entry per input id.
                    externalIdsMapping.ToList().ForEach(e =>
                    {
                        objectExtIdsToLmvnwcLinearObject[e.Key] = e.Value;
                    });
                }
            }

            return objectExtIdsToLmvnwcLinearObject;
        }

        private Dictionary<string, ulong> GetLmvIdsFromNavisDrawing(CacheData cd, HashSet<string> externalIds, string prevVersionLabel = null)
        {
            Dictionary<string, ulong> linearIdsMapping = new Dictionary<string, ulong>();

            Stopwatch sw = Stopwatch.StartNew();

            NavisworksDrawing.NavisworksDrawing nwd = null;
            if (string.IsNullOrEmpty(prevVersionLabel))
            {
                nwd = cd.drawing;
            }
            else
            {
                //its an older version data source
                if (cd.previousVersionsDataSources.TryGetValue(prevVersionLabel, out string prevVerDataSrc))
                {
                    nwd = _drawingsDataCache.GetData(prevVerDataSrc);
                }
            }

            // finding by navis external ids
            if (nwd != null)
            {
                IDictionary<string, ulong> idsMapping = new Dictionary<string, ulong>();
                nwd.GetExternalIdsMapping(externalIds.ToList(), ref idsMapping);
                foreach (var kp in idsMapping)
                {
                    // Every resolved id is cached per version, so later FindLmvIds calls skip the
                    // drawing.
                    cd.addExtId2LmvIdMapping(kp.Key, kp.Value, prevVersionLabel);
                    linearIdsMapping[kp.Key] = kp.Value;
                }
            }

            sw.Stop();
            CoordinationModelDBApplication.WriteJournalComment($"BIM360ExternalDataTypeServer: Time to build id mapping for {externalIds?.Count} external ids : {sw.ElapsedMilliseconds / 1000} seconds.");

            return linearIdsMapping;
        }

        /// <summary>
        /// Adds the provided external id to lmv id mappings to the cached data of the data source.
        /// </summary>
        /// <param name="dataSource">The data source of the coordination model</param>
        /// <param name="mapExtIds2LmvIds">External ids mapped to lmv ids</param>
        /// <param name="prevVersionLabel">The previous version label, if the mapping is for a previous version</param>
        internal void UpdateExternalIdsMapping(string dataSource, Dictionary<string, ulong> mapExtIds2LmvIds, string prevVersionLabel = null)
        {
            CacheData cd = null;
            _loadedDrawings.TryGetValue(dataSource, out cd);

            if (cd != null)
            {
                foreach (var kp in mapExtIds2LmvIds)
                {
                    cd.addExtId2LmvIdMapping(kp.Key, kp.Value, prevVersionLabel);
                }
            }
        }

        /// <summary>
        /// This function obtains data representative for the coordination model instance in its representation in the revit document.
        /// Usually the data is about the nature of the URI (POSIX, ONDISK, MEMORY or UNSPECIFIED for custom servers) and custom data 
        /// relevant for obtaining AEC Revit data that has a chance to be meaninful to the resource provider.
        /// </summary>
        /// <param name="data">Coordinatte model representation. </param>
        /// <param name="externalObjectIds">A list o objects external ids matching with the object keys obtained through Revit </param>
        public void UpdateExternalIdsMapping(ExternalDataType data, IList<string> externalObjectIds, string prevVersionLabel = null)
        {
            CacheData cd = GetOrSetupNWCDrawing(data);
            if (cd != null)
            {
                // Only ids without a key are looked up, which keeps repeated calls from rescanning
                // the drawing.
                IList<string> externalObjectIdsNeedingMapping = externalObjectIds.Where(x => cd.getObjectKey(x) == -1).ToList();
                if (externalObjectIdsNeedingMapping.Count > 0)
                {
                    Stopwatch sw = Stopwatch.StartNew();

                    IDictionary<string, ulong> extIdsMapping = new Dictionary<string, ulong>();
                    if (string.IsNullOrEmpty(prevVersionLabel))
                    {
                        cd.drawing?.GetExternalIdsMapping(externalObjectIdsNeedingMapping.ToList(), ref extIdsMapping);
                        foreach (var kp in extIdsMapping)
                        {
                            cd.getOrAddIdMapping(kp.Value, kp.Key);
                        }
                    }
                    else
                    {
                        if (cd.previousVersionsDataSources.TryGetValue(prevVersionLabel, out string prevVerDataSrc))
                        {
                            var nwDwg = _drawingsDataCache.GetData(prevVerDataSrc);
                            if (nwDwg != null)
                            {
                                extIdsMapping = new Dictionary<string, ulong>();
                                nwDwg.GetExternalIdsMapping(externalObjectIdsNeedingMapping.ToList(), ref extIdsMapping);
                                foreach (var kp in extIdsMapping)
                                {
                                    // Objects from a previous version also get keys in the shared
                                    // key space, so one key counter covers every version. Their
                                    // lmv ids belong to that version's drawing and are kept with
                                    // the version, apart from the current drawing's lmv ids.
                                    cd.addExtId2LmvIdMapping(kp.Key, kp.Value, prevVersionLabel);
                                    cd.getOrAddObjectKey(kp.Key);
                                }
                            }
                        }
                    }

                    sw.Stop();
                    CoordinationModelDBApplication.WriteJournalComment($"BIM360ExternalDataTypeServer: Time to build id mapping for {externalObjectIdsNeedingMapping?.Count} : {sw.ElapsedMilliseconds / 1000} seconds.");
                }
            }
        }

        #endregion

        #region Revit API methods

        /// <summary>
        /// Called after link unload (i.e. link state becomes unloaded) and before sharing if the sharing is enabled. This function is called with current unloaded data 
        /// </summary>
        public void DataUnloaded(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId handleTypeId, Autodesk.Revit.DB.ExternalDataType data)
        {
        }
        public void DataReloaded(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId handleTypeId, Autodesk.Revit.DB.ExternalDataType curData, Autodesk.Revit.DB.ExternalDataType newData)
        {
            if (doc == null || curData == null || newData == null || string.IsNullOrEmpty(newData.DataSource)) return;

            // Same data source means a reload of the same version, which forces a latest-version
            // check. A different source only needs its drawing loaded.
            bool bForceToBuildNewDrawing = (curData.DataSource == newData.DataSource) ? true : false;
            bool bNeedToReloadNewDrawing = !bForceToBuildNewDrawing;

            // Local drawings and file-cache copies are dropped first so the file is reread from
            // disk.
            if (PathUtilities.IsPathRooted(newData.DataSource))
            {
                // local files
                RemoveDataFromCache(curData.DataSource);

                // reload the drawing if needed...
                bNeedToReloadNewDrawing = true;
            }

            if (bForceToBuildNewDrawing)
            {
                //update the link type path
                UpdateToLatestExternalData(doc, handleTypeId, curData);
            }

            // whenever it was removed from cache or it's not in cache, it should be getting back there
            if (bNeedToReloadNewDrawing)
            {
                // do not need to remove from cache because we are blindly overwritting it
                GetOrSetupNWCDrawing(newData);
            }
        }

        public void UpdateOnDocumentOpened(Document doc)
        {
            var instances = ExternalDataTypeManager.GetExternalDataTypes(doc, Id);
            foreach (var i in instances)
            {
                try
                {
                    if (i.Value == null)
                        continue;

                    var props = i.Value.GetPropertiesInformation();
                    var extractedValues = ADPUtils.ExtractAttributesFromExternalDataTypeProps(props, doc);
                    var status = GetBIM360ExternalDataTypeServer().GetStatus(doc, i.Key, i.Value);
                    extractedValues[ADPUtils.GetCoordinationModalAttributeName("Status")] = status.ToString();
                    extractedValues[ADPUtils.GetCoordinationModalAttributeName("DataSource")] = ADPUtils.HashAttribute(i.Value.DataSource);
                    extractedValues[ADPUtils.GetCoordinationModalAttributeName("Guid")] = i.Value.Id.ToString();
                    extractedValues[ADPUtils.GetCoordinationModalAttributeName("InstancesCount")] = ExternalDataTypeManager.GetInstancesOfExternalDataType(doc, i.Value).Count.ToString();

                    CoordinationModelADPAnalytics.Instance.CollectADPData("CoordModelTypeOnDocOpened", extractedValues, false);

                    // Only local links with a relative stored path are rewritten to an absolute
                    // path against the document location.
                    if (PathUtilities.IsPathRooted(i.Value.DataSource) == false)
                        continue;

                    string storedLocation;
                    props.TryGetValue(LinkProperties.Path.ToString(), out storedLocation);

                    // retain absolute paths whenever possible
                    if (!string.IsNullOrEmpty(storedLocation) && (PathUtilities.IsPathRooted(storedLocation) == false))
                    {
                        var newDataPath = PathUtilities.MakeAbsolutePathFromDocument(doc, storedLocation);
                        if (newDataPath != i.Value.DataSource)
                        {
                            // update only if the hint is relative
                            i.Value.DataSource = PathUtilities.MakeAbsolutePathFromDocument(doc, storedLocation);
                            string newDataSource = Path.GetFileName(i.Value.DataSource);
                            i.Value.DisplayName = string.Format("{0}/{1}", i.Value.DataSource, newDataSource);
                            ExternalDataTypeManager.UpdateExternalDataTypeForLink(doc, i.Key, i.Value);
                        }
                    }
                }
                catch (Exception e)
                {
                    string msg = "Exception during external type update: \n" + e.Message;
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(msg, "Alex Poe", "2022/05/18");
                }
            }
        }

        #endregion

        #region static methods 
        /// <summary>
        /// The externalized function for creating external data type handle from the provided resource.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sourceId"></param>
        /// <returns></returns>
        public ExternalDataType CreateExternalDataTypeFromSourceId(Autodesk.Revit.DB.Document doc, String sourceId)
        {
            var viewData = CreateViewData(doc, sourceId);
            ExternalDataType data = CreateExternalDataInstanceFromDataSource(doc, _id, viewData);

            return data;
        }

        public static ViewData CreateViewData(Autodesk.Revit.DB.Document doc, string filePath)
        {
            string CurrentFilePath = PathUtilities.MakeAbsolutePathFromDocument(doc, filePath);
            string fileSize = Utilities.GetFormattedFileSize(CurrentFilePath);
            ViewData viewData = new ViewData() 
            { 
                CurrentVersion = "-1",
                LatestVersion = "-1",
                DisplayVersion = "",
                ModelName = Path.GetFileName(filePath),
                ViewName = "",
                FolderChain  = filePath, // original path provided will be used for external data type instance name contructions
                DataSource = CurrentFilePath,
                PathType = PathUtilities.IsPathRooted(filePath) ? "Absolute": "Relative",
                Size = fileSize,
                InstancesCount = 1
            };

            return viewData;
        }

        /// <summary>
        /// A method to create ExternalDataType instance from the provided data source
        /// </summary>
        /// <param name="doc">The active document where the external data type is created</param>
        /// <param name="serverId">The unique id for the server creating</param>
        /// <param name="viewData">local file meta-data</param>
        /// <returns>returns an initialised new ExternalDataType instance</returns>
        public static ExternalDataType CreateExternalDataInstanceFromDataSource(Document doc, Guid serverId, ViewData viewData)
        {
            ExternalDataType newData = null;

            if (viewData != null && !string.IsNullOrEmpty(viewData.DataSource))
            {
                try
                {
                    var propertiesInfoForServer = new Dictionary<string, string>();
                    propertiesInfoForServer["ProjectId"] = viewData.ProjectId ?? "";
                    propertiesInfoForServer["ItemId"] = viewData.ItemId ?? "";
                    propertiesInfoForServer[LinkProperties.ModelName.ToString()] = viewData.ModelName ?? "";
                    propertiesInfoForServer[LinkProperties.ViewName.ToString()] = viewData.ViewName ?? "";
                    propertiesInfoForServer[LinkProperties.Path.ToString()] = viewData.FolderChain ?? "";
                    propertiesInfoForServer[LinkProperties.PathType.ToString()] = viewData.PathType ?? "";
                    propertiesInfoForServer[LinkProperties.Size.ToString()] = viewData.Size ?? "";
                    propertiesInfoForServer[LinkProperties.Version.ToString()] = viewData.CurrentVersion ?? "";
                    propertiesInfoForServer[LinkProperties.DisplayVersion.ToString()] = viewData.DisplayVersion ?? "";
                    propertiesInfoForServer[LinkProperties.VersionUrn.ToString()] = viewData.VersionUrn ?? "";
                    propertiesInfoForServer[LinkProperties.ProjectRegion.ToString()] = viewData.ProjectRegion ?? "";

                    // If we cannot find the model view URL, we will set it to empty string, and will handle it during model update accordingly
                    var strModelViewUrl = Task.Run(async () => { return await Utils.GetModelViewVersionHref(viewData.ProjectId, viewData.ProjectRegion, viewData.VersionUrn, viewData.ViewName); }).Result;
                    propertiesInfoForServer[LinkProperties.ModelViewUrl.ToString()] = strModelViewUrl;

                    newData = new ExternalDataType(Guid.NewGuid(), serverId, propertiesInfoForServer);

                    newData.DataSource = viewData.DataSource;
                    string newModelName = GetLinkModelNameDisplayString(viewData.ModelName, viewData.ViewName);
                    newData.DisplayName = string.Format("{0}/{1}", viewData.FolderChain, newModelName);

                    // Shared positioning places the model by the project position, and otherwise
                    // the model is linked at the origin.
                    Transform initialPositioning = (viewData.Positioning == (int)ModelPositioning.Shared) ? GetProjectPositionTransform(doc) : Transform.Identity;
                    newData.SetInitialTransform(initialPositioning);

                    // gather a list of category names used by this model... this is needed for query filters (query by category name)
                    HashSet<string> usedCategories = null;

                    // our own convention :)... may change eventually to something different !!!
                    if (viewData.PathType == "Cloud")
                    {
                        usedCategories = Task.Run(async () => { return await GetBIM360ExternalDataTypeServer().ModelViewObjects.GetOrCacheAllObjectCategories(viewData.ProjectId, viewData.ProjectRegion, viewData.ItemId, viewData.VersionUrn, viewData.DisplayVersion, viewData.ViewName); }).Result;
                    }

                    if (usedCategories != null && usedCategories.Count > 0)
                    {
                        newData.SetObjectCategories(usedCategories.ToList());
                    }

                    // ADP Success
                    var extractedValues = ADPUtils.ExtractAttributesFromExternalDataTypeProps(propertiesInfoForServer, doc);
                    CoordinationModelADPAnalytics.Instance.CollectADPData("CoordModelInstanceCreated", extractedValues, false);
                }
                catch (Exception e)
                {
                    doc.Application.WriteJournalComment("BIM360ExternalDataType: " + e.Message, true);
                    newData = null;
                }
            }

            return newData;
        }

        public static Transform GetProjectPositionTransform(Document doc)
        {
            ProjectPosition ppos = doc.ActiveProjectLocation.GetProjectPosition(XYZ.Zero);
            // project position is already configured to be the shared one when this method is called
            Transform ppTrf = Transform.CreateRotation(XYZ.BasisZ, -ppos.Angle)
                .Multiply(Transform.CreateTranslation(new XYZ(-ppos.EastWest, -ppos.NorthSouth, -ppos.Elevation)));
            // need to bring revit model to project project position (base point or survey point) :
            // Move to RVT ORIGIN, rotate the RVT to match the required angle and move to EW/NS/EA to bring the RVT inside the NWD at RVT orig !!!

            return ppTrf;
        }
        public static string GetLinkModelNameDisplayString(string modelName, string viewName)
        {
            string newModelName = modelName;
            if (!string.IsNullOrWhiteSpace(viewName))
            {
                newModelName = string.Format("{0} ({1})", modelName, viewName);
            }
            return newModelName;
        }

        public static string UpdateFullPathWithPathInProject(string currFullPath, string newPathInProject)
        {
            string newFullPath = null;

            if (!string.IsNullOrEmpty(currFullPath) && !string.IsNullOrEmpty(newPathInProject))
            {
                // do some editing to handle back slashes
                List<string> newParts = new List<string>(newPathInProject.Split('/'));
                // The item path is split on '/' and empty segments are removed, so a leading or
                // trailing slash in the project path does not produce an empty part to compare.
                for (int i = 0; i < newParts.Count; i++)
                {
                    if (string.IsNullOrEmpty(newParts[i]))
                        newParts.RemoveAt(i);
                }

                List<string> lsPartsOut = new List<string>();

                List<string> currFullPathParts = new List<string>(currFullPath.Split('/'));
                // The first two segments of the current path are kept as its fixed prefix, and
                // only the remaining segments are swapped for the project path. Example: "a/b/c/d"
                // with "/x/y" gives "a/b/x/y". A path with fewer than three segments has no such
                // prefix.
                if (currFullPathParts.Count >= 3)
                {
                    lsPartsOut.Add(currFullPathParts[0]);
                    lsPartsOut.Add(currFullPathParts[1]);

                    currFullPathParts.RemoveRange(0, 2);
                    // Returns null when the folder part is unchanged, and callers read null as "no
                    // path update needed".
                    if (!currFullPathParts.SequenceEqual(newParts))
                    {
                        lsPartsOut = lsPartsOut.Concat(newParts).ToList();
                        newFullPath = string.Join("/", lsPartsOut);
                    }
                }
                else
                {
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("BIM360ExternalDataTypeServer: Invalid item path!", "Jane Roe", "16-Nov-2023");
                }
            }

            return newFullPath;
        }
        #endregion

        #region Snapping

        /// <summary>
        /// Given a pick point (usually is the origin of a rubber band), and eventually a reference point (determined together with lmv camera)
        /// we need to determine all snap points from the used nwc in order to allow lined up coordination model iteractions!
        /// </summary>
        /// <param name="doc">The data source</param>
        /// <param name="view">the current view</param>
        /// <param name="instanceId">The linked model direct shape instance id</param>
        /// <param name="refPoint">A picked point on LMV geometry that is on a reference plane</param>
        /// <param name="snapLines">Snap line endpoints list (after inserting new snap line vertices, its size is multiple of 2)</param>
        /// <param name="snapPoints">Snap vertices list</param>
        public void AddObjectSnaps(Document doc, View view, ElementId instanceId, XYZ refPoint, ref List<XYZ> snapLines, ref List<XYZ> snapPoints)
        {
            var directShape = doc.GetElement(instanceId) as DirectShape;
            if (directShape != null)
            {
                var edt = ExternalDataTypeManager.GetExternalDataType(doc, directShape.GetTypeId());
                if (edt != null)
                {
                    var cd = GetOrSetupNWCDrawing(edt, false);
                    if (cd != null && cd.drawing != null)
                    {
                        var drawInfo = cd.GetDrawInfo(doc, view, instanceId);
                        if (drawInfo != null)
                        {
                            // By default snaps come from edge picking in the shape's local space.
                            // Debug modes switch to the camera-based pick, which already works in
                            // host coordinates.
                            bool useEdgePickForSnapPoints = !UseNWCEPickForSnapPoints(); // handling view based clipping

                            //get direct context 3D transformation
                            Transform dcGet3DTransf = directShape.GetDirectContextTransform();

                            List<XYZ> _snapLines = null;
                            List<XYZ> _snapPoints = null;

                            if (useEdgePickForSnapPoints)
                            {
                                //pick point in DSL
                                Transform dcGet3DTransfInv = dcGet3DTransf.Inverse;
                                // The pick point and view axes are moved into the shape's local
                                // space, because the drawing geometry lives there.
                                XYZ refPointDSL = dcGet3DTransfInv.OfPoint(refPoint);

                                //current view z axis
                                XYZ viewDirectionDSL = dcGet3DTransfInv.OfVector(-view.ViewDirection);
                                XYZ upDirectionDSL = dcGet3DTransfInv.OfVector(view.UpDirection);

                                // conver the view based clip planes to planes in DSL
                                List<Plane> ClipPlanesDSL = new List<Plane>();
                                foreach (var cp in drawInfo.clipPlanes)
                                {
                                    ClipPlanesDSL.Add(Plane.CreateByNormalAndOrigin(cp.Normal, cp.Origin));
                                }

                                cd.drawing.GetSnaps(refPointDSL, viewDirectionDSL, upDirectionDSL, ClipPlanesDSL, ref _snapLines, ref _snapPoints);
                            }
                            else
                            {
                                // snapping is based on LMV without factoring the DSL !!!
                                cd.drawing.GetSnaps(refPoint, drawInfo.camera, drawInfo.clipRect, drawInfo.clipPlanes, ref _snapLines, ref _snapPoints);
                            }

                            int snapLineCount = _snapLines.Count;
                            int snapPointCount = _snapPoints.Count;
                            if (snapLineCount > 0 || snapPointCount > 0)
                            {
                                // transform point to host model
                                for (int k = 0; k < snapLineCount; k++)
                                {
                                    // Snap results are mapped back to host coordinates before they
                                    // are returned.
                                    _snapLines[k] = dcGet3DTransf.OfPoint(_snapLines[k]);
                                }
                                for (int k = 0; k < snapPointCount; k++)
                                {
                                    _snapPoints[k] = dcGet3DTransf.OfPoint(_snapPoints[k]);
                                }

                                // only using view based clipping in DSL
                                if (useEdgePickForSnapPoints)
                                {
                                    // snap points are always clipped via minx box !!! reproduce this for edge picking
                                    BoundingBoxXYZ cb = null;
                                    // Edge picking ignores the crop box, so points outside an
                                    // active 3D crop box are filtered here. Lines are passed on
                                    // unfiltered.
                                    if ((view is View3D) && view.CropBoxActive)
                                    {
                                        cb = view.CropBox;
                                    }
                                    foreach (var pnt in _snapPoints)
                                    {
                                        bool pntVisible = true;
                                        if (cb != null && !cb.IsPointInside(pnt))
                                        {
                                            pntVisible = false;
                                        }

                                        if (pntVisible)
                                        {
                                            snapPoints.Add(pnt);
                                        }
                                    }

                                    snapLines.AddRange(_snapLines);
                                }
                                else
                                {
                                    snapLines.AddRange(_snapLines);
                                    snapPoints.AddRange(_snapPoints);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// This method will be called for each link instance.
        /// This is used to handle mirrored curves
        /// </summary>
        /// <param name="doc">The active document</param>
        /// <param name="view">The 3d view used for drawing</param>
        /// <param name="instanceId">The CoordinationModel instance id</param>
        /// <param name="inPoint">The input point</param>
        /// <param name="adjustedPoint">The adjusted point</param>
        /// <returns> True if adjusting of point succeed. </returns>
        public bool AdjustLocalPointForMirroring(Document doc, View view, ElementId instanceId, XYZ inPoint, out XYZ adjustedPoint)
        {
            bool bSucceed = false;
            adjustedPoint = new XYZ(inPoint.X, inPoint.Y, inPoint.Z);
            var directShape = doc.GetElement(instanceId) as DirectShape;
            if (directShape != null)
            {
                Transform dt = directShape.GetDirectContextTransform();

                if (dt.HasReflection)
                {
                    Camera cam = null;

                    var instances = ExternalDataTypeManager.GetExternalDataTypeInstances(doc, Id);
                    if (instances.TryGetValue(instanceId, out var edt))
                    {
                        var cd = GetBIM360ExternalDataTypeServer().GetOrSetupNWCDrawing(edt, false);
                        if (cd != null && cd.drawing != null)
                        {
                            var drawInfo = cd.GetDrawInfo(doc, view, instanceId);
                            if (drawInfo != null)
                            {
                                cam = drawInfo.camera;
                            }
                        }
                    }

                    if (cam != null)
                    {
                        Transform cTrf = new Transform();
                        cTrf.Origin = cam.EyePosition;
                        cTrf.BasisY = cam.UpDirection;
                        cTrf.BasisZ = cam.ViewDirection;
                        // Builds the camera frame from the eye position, the up direction and the
                        // view direction, with X from their cross product.
                        cTrf.BasisX = cTrf.BasisZ.CrossProduct(cTrf.BasisY);

                        Transform mesh2camTrf = dt * cTrf; // and from mesh to autodesk camera
                        Transform mesh2meshNoReflTrf = new Transform(dt); // to remove the reflection
                        // Negating BasisX removes the reflection from a mirrored transform,
                        // leaving the rest of the placement unchanged.
                        mesh2meshNoReflTrf.BasisX = -mesh2meshNoReflTrf.BasisX; // remove reflection here

                        XYZ rhinoPnt2camPnt = mesh2camTrf.Inverse.OfPoint(inPoint);
                        XYZ pntInMesh = dt.OfPoint(rhinoPnt2camPnt);
                        XYZ pntAfterReflect = mesh2meshNoReflTrf.Inverse.OfPoint(pntInMesh);
                        adjustedPoint = mesh2camTrf.OfPoint(pntAfterReflect);

                        bSucceed = true;
                    }
                }
            }

            return bSucceed;
        }

        public static bool UseNWCEPickForSnapPoints()
        {
            return Application.IsDebugModeSet("ExternalDataSnapPointsFromPrimitives") ||
                    Application.IsDebugModeSet("ExternalDataSnapPointsFromNWCEPickBox");
        }
        #endregion

        // LMV BIM360 cached file versions
        private CloudModelVersionsDataCache _cloudModelVersionsDataCache = new CloudModelVersionsDataCache();
        class CloudModelVersionsDataCache
        {
            private string GetInternalKey(string strProjectId, string strItemId)
            {
                return string.Format("{0}:{1}", strProjectId, strItemId);
            }
            public  void SetData(string strProjectId, string strItemId, List<BIMVersion> versions)
            {
                string key = GetInternalKey(strProjectId, strItemId);
                lock (_dataLock)
                {
                    _mapModel2VersionsData[key] = versions;
                }
            }

            public List<BIMVersion> GetData(string strProjectId, string strItemId)
            {
                List<BIMVersion> ret = null;

                string key = GetInternalKey(strProjectId, strItemId);

                lock (_dataLock)
                {
                    _mapModel2VersionsData.TryGetValue(key, out ret);
                }

                return ret;
            }

            public void RemoveData(string strProjectId, string strItemId)
            {
                string key = GetInternalKey(strProjectId, strItemId);
                lock (_dataLock)
                {
                    _mapModel2VersionsData.Remove(key);
                }
            }

            public void RemoveAllData()
            {
                _mapModel2VersionsData.Clear();
            }

            private readonly object _dataLock = new object();
            private Dictionary<string, List<BIMVersion>> _mapModel2VersionsData = new Dictionary<string, List<BIMVersion>>();
        };

        /// <summary>
        /// Get cached versions for cloud model
        /// </summary>
        /// <param name="strProjectId">Model's project id </param>
        /// <param name="strItemId">Model item id</param>
        /// <returns>The cached versions for the model represented by item, or null</returns>
        private List<BIMVersion> GetCloudModelCachedVersions(string strProjectId, string strItemId)
        {
            return _cloudModelVersionsDataCache.GetData(strProjectId, strItemId);
        }

        private void SetCloudModelCachedVersions(string strProjectId, string strItemId, List<BIMVersion> allVersions)
        {
            _cloudModelVersionsDataCache.SetData(strProjectId, strItemId, allVersions);
        }

        public static QueryResult GetAllVersionsForCloudCoordinationModel(string strProjectId, string strItemId, out List<BIMVersion> versions)
        {
            QueryResult qret = QueryResult.eOk;
            var versionsAll = GetBIM360ExternalDataTypeServer().GetCloudModelCachedVersions(strProjectId, strItemId);
            if (versionsAll == null)
            {
                var qrVersions = Task.Run(
                async () =>
                {
                    var res = await GetVersionsAsync(strProjectId, strItemId);
                    return res;
                }
                ).Result ;

                qret = qrVersions.Item1;
                versionsAll = qrVersions.Item2;
                // Only successful results are cached, so a failed query is retried next time.
                if (qret == QueryResult.eOk)
                {
                    GetBIM360ExternalDataTypeServer().SetCloudModelCachedVersions(strProjectId, strItemId, versionsAll);
                }
            }

            versions = versionsAll;
            return qret;
        }

        private async static Task<(QueryResult, List<BIMVersion>)> GetVersionsAsync(string strProjectId, string strItemId)
        {
            QueryResult eRet = QueryResult.eOk;
            List<BIMVersion> versions = new List<BIMVersion>();
            try
            {
                IDMApiProxy idm = new DMApiProxy(ForgeAddresses.Environment, Authenticator.GetToken);
                var result = await idm.GetItemVersionsAsync(strProjectId, strItemId);
                var data = result?.Data;
                versions = BIMVersion.GetItems(data);
            }
            catch (LightboxCoreImpl.ApiRequestException hre)
            {

                switch (hre.StatusCode)
                {
                    // Unauthorized and Forbidden both map to eUnauthorized. Any other failure
                    // returns eUndefined with an empty list.
                    case (int)HttpStatusCode.Unauthorized:
                    case (int)HttpStatusCode.Forbidden:
                        eRet = QueryResult.eUnauthorized;
                        break;
                    case (int)HttpStatusCode.NotFound:
                        eRet = QueryResult.eNotFound;
                        break;
                    default:
                        eRet = QueryResult.eUndefined;
                        break;
                }
            }
            catch (System.Exception)
            {
                eRet = QueryResult.eUndefined;
            }

            return (eRet, versions);
        }

        public bool ForceReloadCloudLink(string src)
        {
            bool bRet = false;
            // The data source is matched case-insensitively, and the drawing is rebuilt directly,
            // bypassing the file-cache copy.
            CacheData cd = _loadedDrawings.Where(e => string.Compare(src, e.Value.DataSource, true) == 0).Select(e => e.Value).FirstOrDefault();
            if (cd != null)
            {
                cd.drawing = NavisworksDrawing.NavisworksDrawing.Create(cd.DataSource);
                cd.DrawingStatus = (cd.drawing != null) ? DrawingCreateStatus.Success : DrawingCreateStatus.Error;
                bRet = (cd.DrawingStatus == DrawingCreateStatus.Success);
            }
            else
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Why do we try to reload a valid link ?", "John Doe", "2023/04/07");
            }

            return bRet;
        }

        /// <summary>
        /// Return data sources GUIDs with objects that were not loaded properly.
        /// </summary>
        public IEnumerable<string> GetMissingCloudLinks()
        {
            // Only cloud links whose drawing failed count as missing. Local rooted paths are
            // excluded.
            return _loadedDrawings.Where(e => (e.Value.DrawingStatus == DrawingCreateStatus.Error)).Select(e => e.Value.DataSource).Where(e => !PathUtilities.IsPathRooted(e));
        }

        #region native svf file version loading

        public enum DrawingCreateStatus { NotSet = -1, Success = 0, NotFound = 1, Error = 2 }

        private readonly object _NWCDwgCreateLock = new object();

        private DrawingCreateStatus CreateNWCDrawingData(string dataSource, string dataRegion, out NavisworksDrawing.NavisworksDrawing drawing)
        {
            var retStatus = DrawingCreateStatus.Success;
            NavisworksDrawing.NavisworksDrawing drw = null;

            var dataSourceToUse = dataSource;
            try
            {
                Stopwatch sw = Stopwatch.StartNew();

                // filecache is not threadsafe - it uses static dictionary
                // use a lock when downloading 
                lock (_NWCDwgCreateLock)
                {
                    // FileCache is clearing the cached files on map destroy
                    // this will take care of the files regardless of how many links are loading them!!!
                    if (Path.GetExtension(dataSourceToUse) != ".svf")
                    {
                        if (PathUtilities.IsPathRooted(dataSourceToUse))
                        {
                            var cache = CoordinationModelDBApplication.GetFileCache();
                            if (cache != null)
                            {
                                dataSourceToUse = cache.ProvideNewCopy(dataSource);
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(dataSourceToUse))
                    {
                        if (!string.IsNullOrWhiteSpace(dataRegion))
                        {
                            // retain a cache dictionary of data sources with project regions
                            // because the data sources contain resource roots... just add here those
                            string strResourceRoot = GetResourceRootFromDataSource(dataSource);
                            _dataSourcesRegions[strResourceRoot] = dataRegion;
                        }

                        drw = NavisworksDrawing.NavisworksDrawing.Create(dataSourceToUse);
                        retStatus = (drw != null) ? DrawingCreateStatus.Success : DrawingCreateStatus.Error;
                    }
                    else
                    {
                        // An empty or whitespace path, including a failed cache copy, is reported
                        // as NotFound rather than Error.
                        retStatus = DrawingCreateStatus.NotFound;
                    }
                }

                sw.Stop();

                Guid extDataId = Guid.Empty;
                CacheData cd;
                if (_loadedDrawings.TryGetValue(dataSource, out cd))
                {
                    extDataId = cd.extDataTypeId;
                }

                InstrumentNWCDrawingCreation(extDataId, dataSource, retStatus, sw.ElapsedMilliseconds);

                CoordinationModelDBApplication.WriteJournalComment($"BIM360ExternalDataTypeServer: Time to add {dataSource} : {sw.ElapsedMilliseconds / 1000} seconds.");
            }
            catch (Exception e)
            {
                string msg = "Exception during svf access: \n" + e.Message;
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(msg, "John Doe", "2021/07/22");
            }

            drawing = drw;
            return retStatus;
        }

        internal void InstrumentNWCDrawingCreation(Guid edtId, string dataSource, DrawingCreateStatus dcs, long elapsedMilliseconds)
        {
            Dictionary<string, string> attribs = new Dictionary<string, string>();
            attribs[ADPUtils.GetCoordinationModalAttributeName("DataSource")] = ADPUtils.HashAttribute(dataSource);
            attribs[ADPUtils.GetCoordinationModalAttributeName("Status")] = dcs.ToString();
            attribs[ADPUtils.GetCoordinationModalAttributeName("Guid")] = edtId.ToString();
            // Integer division again: 2500 ms is reported as "2 seconds.".
            attribs[ADPUtils.GetCoordinationModalAttributeName("ElapsedTime_createNWCDrawing")] = $"{elapsedMilliseconds / 1000} seconds.";

            CoordinationModelADPAnalytics.Instance.CollectADPData("CoordModelTypeDrawingCreated", attribs, true);
        }

        /// <summary>
        /// Get the source application name of an IFC model.
        /// </summary>
        internal static string GetSourceApplicationAttributeValue(NavisworksDrawing.NavisworksDrawing drawingData, string modelExtension)
        {
            if (modelExtension == "ifc")
            {
                // get Sourece application from Name category - IFC Source Application
                IList<Autodesk.Revit.DB.ExternalDataPropertyInfo> ret = new List<ExternalDataPropertyInfo>();
                drawingData.GetModelParametersInfo(Autodesk.CoordinationModelDB.Properties.Resources.String_NameCategoryTitle, ref ret);
                var param = ret.FirstOrDefault(info => info.DisplayName == "IFC Application Name");

                if (param != null)
                {
                    return drawingData.GetModelParameterValue(param.CategoryName, param.KeyName);
                }
            }

            return string.Empty;
        }

        internal static void CollectSourceApplicationData(Autodesk.Revit.DB.ExternalDataType data, NavisworksDrawing.NavisworksDrawing drawingData)
        {
            if (data == null || drawingData == null)
                return;

            // combined with coordination model data source...
            var eventAttributes = new Dictionary<string, string>();

            string ext = ADPUtils.TryGetModelExtensionFromExternalDataTypeProps(data.GetPropertiesInformation());

            eventAttributes[ADPUtils.GetCoordinationModalAttributeName("ModelExtension")] = ext;
            eventAttributes[ADPUtils.GetCoordinationModalAttributeName("SourceApplication")] = GetSourceApplicationAttributeValue(drawingData, ext);

            CoordinationModelADPAnalytics.Instance.CollectADPData("CoordinationModelSourceApplication", eventAttributes, false);
        }

        // these are for svf cloud file versions
        private object _prevVersionLock = new object();

        public string GetLocalPathToModelViewVersionFromCache(string dataSource, string previousDisplayVersion)
        {
            string localPathToSvf = null;
            lock (_prevVersionLock)
            {
                CacheData cd = null;
                if (_loadedDrawings.TryGetValue(dataSource, out cd))
                {
                    if (cd != null)
                    {
                        cd.previousVersionsDataSources.TryGetValue(previousDisplayVersion, out localPathToSvf);
                    }
                }
            }
            return localPathToSvf;
        }

        public void AddLocalPathToModelViewVersionInCache(string dataSource, string previousDisplayVersion, string localPathToSvf, string tempFolderPath)
        {
            if(string.IsNullOrEmpty(dataSource))
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Invalid data source for coordination model link.", "John Doe", "2024/01/10");
                return;
            }
            if (string.IsNullOrEmpty(previousDisplayVersion))
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Invalid version string for coordination model link.", "John Doe", "2024/01/10");
                return;
            }
            if (string.IsNullOrEmpty(localPathToSvf))
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Invalid local path for svf file.", "John Doe", "2024/01/10");
                return;
            }

            lock (_prevVersionLock)
            {
                CacheData cd = null;
                if (_loadedDrawings.TryGetValue(dataSource, out cd))
                {
                    if (cd != null)
                    {
                        cd.previousVersionsDataSources[previousDisplayVersion] = localPathToSvf;
                        _tempFolders2BeDeleted.Add(tempFolderPath);

                        // parsing happens only on UI thread - enqueue the svf to create drawing from
                        _drawingsDataCache.EnqueNavisDwgToCreate(localPathToSvf);
                    }
                }
            }
        }
        public bool CreateOrUpdateDrawingsForLocalSvfFiles()
        {
            bool retValue = false;

            // let's build a new drawings from local svf files
            string svfPath;
            // Drains the whole queue, and returns true if anything was dequeued even when creation
            // failed.
            while(_drawingsDataCache.DequeueNavisDwgToCreate(out svfPath))
            {
                retValue = true;
                if (!string.IsNullOrEmpty(svfPath))
                {
                    var nav = _drawingsDataCache.GetData(svfPath);

                    // build the NWD on cache missing...
                    if (nav == null)
                    {
                        CreateNWCDrawingData(svfPath, string.Empty, out nav);
                    }

                    if (nav != null)
                    {
                        _drawingsDataCache.AddData(svfPath, nav);
                    }
                    else
                    {
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Cannot create Navis drawing from local svf file.", "John Doe", "2024/01/12");
                    }
                }
            }

            return retValue;
        }
        #endregion
        // when cleaning up all temporar files from the advance steering panel, 
        // we should remove the old Navis Drawings and clean up cache for good...
        public void CleanupAllTemporaryData()
        {
            if (_loadedDrawings != null)
            {
                foreach (var kp in _loadedDrawings)
                {
                    RemoveDataFromCache(kp.Key);
                }

                _loadedDrawings.Clear();
                _drawingsDataCache.RemoveAllData();
                _cloudModelVersionsDataCache.RemoveAllData();
            }

            if (_drw2BeDestroyed != null)
            {
                // Navis may not close this properly and Revit crass on next open on already destroyed graphics manager...
                // we close the (delayed) closed navis drawing objects now
                foreach (var d in _drw2BeDestroyed)
                {
                    // Deferred drawings are destroyed only here, after rendering can no longer
                    // reach them.
                    try
                    {
                        d.Destroy();
                    }
                    catch(Exception e)
                    {
                        Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(e.Message, "Jane Roe", "15-Jun-2022");
                    }
                }

                _drw2BeDestroyed.Clear();
            }

            if (_tempFolders2BeDeleted != null)
            {
                foreach (var p in _tempFolders2BeDeleted)
                {
                    DeleteTemporaryFolder(p);
                }
                _tempFolders2BeDeleted.Clear();
            }
        }

        internal void CollectCoordinationModelDocStatistics(Document doc)
        {
            if (doc != null)
            {
                CoordinationModelDocStatistics stats = new CoordinationModelDocStatistics(doc);
                stats.ProcessAndSendADPData();
            }
        }

        //Collect id mappings for diffs for later use ... 
        public void CollectChangedObjectsIdsMapping(string dataSource, Dictionary<string, ulong> mapExtIds2LmvIdsCurVer, string prevVersion, Dictionary<string, ulong> mapExtIds2LmvIdsPrevVer)
        {
        // Let's defer the updating of the cache from the background navis thread on Revit main UI thread
            _changedObjectsIdMappingQueue.Enqueue(new ChangedObjectsIdMapping(dataSource, mapExtIds2LmvIdsCurVer, prevVersion, mapExtIds2LmvIdsPrevVer));
        }

        // cache updates related to our trips in user properties are time taking operations
        // there's probably more efficient ways of doing this
        private ChangedObjectsIdMappingQueue _changedObjectsIdMappingQueue = new ChangedObjectsIdMappingQueue();

        public bool ProcessCollectedChangedObjectsIdsMapping()
        {
            bool retValue = false;

            ChangedObjectsIdMapping queuedMapping;
            // Applied on the main thread, since these mappings are collected on a background
            // thread.
            while(_changedObjectsIdMappingQueue.Dequeue(out queuedMapping))
            {
                retValue = true;
                UpdateExternalIdsMapping(queuedMapping.DataSource, queuedMapping.IdMapCurVer);
                UpdateExternalIdsMapping(queuedMapping.DataSource, queuedMapping.IdMapPrevVer, queuedMapping.PrevVersion);
            }

            return retValue;
        }

        // import a service gateway access FDX export
        internal static void ImportFdx(Autodesk.Revit.DB.Document doc, string exchangeFileUrn, string exchangeId)
        {
            if(doc == null || string.IsNullOrEmpty(exchangeFileUrn) || string.IsNullOrEmpty(exchangeId))
            {
                return;
            }
            Stopwatch sw = Stopwatch.StartNew();

            // default importing in Create DirectShape as we need them for snaps !!!
            FDXImportOptions fdxOptions = new FDXImportOptions();
            fdxOptions.CreationMode = ElementCreationModeForImport.CreateNewElement;
            fdxOptions.CreateLevels = false;
            fdxOptions.ExchangeId = exchangeId;
            fdxOptions.ExternalDataGUID = Guid.NewGuid();

            IList<ElementId> elementIds = doc.Import(exchangeFileUrn, fdxOptions);

            sw.Stop();

            CoordinationModelDBApplication.WriteJournalComment($"Coordination Model: Time to create {elementIds.Count} DirectShape elements: {sw.ElapsedMilliseconds / 1000} seconds.");
        }

        // region of loaded cloud models
        public string GetRegionOfDataSource(string dataSource)
        {
            string region = string.Empty;
            string strResourceRoot = GetResourceRootFromDataSource(dataSource);
            if(!string.IsNullOrEmpty(strResourceRoot))
            {
                _dataSourcesRegions.TryGetValue(strResourceRoot, out region);
            }

            return region;
        }

        private static string GetResourceRootFromDataSource(string dataSource)
        {
            string strResourceRoot = "";
            try
            {
                // Keeps everything before the last "manifest", so ".../abc/manifest/urn" gives
                // ".../abc/". With no "manifest" in the string, LastIndexOf returns -1 and
                // Substring throws. The catch then leaves the root as "", which region lookups
                // treat as unknown.
                strResourceRoot = dataSource.Substring(0, dataSource.LastIndexOf(@"manifest"));
            }
            catch(Exception e)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(e.Message, "Alex Poe", "2024/06/12");
            }
            return strResourceRoot;
        }

        private Dictionary<string, string> _dataSourcesRegions = new Dictionary<string, string>();

        private void GetObjectsVisibilityGraphicsOverrides(Document doc, View view, ExternalDataType edt, ElementId instanceId, 
            out System.Collections.Generic.HashSet<ulong> hiddenObjectsVGOverrides, 
            out Dictionary<ulong, Autodesk.Revit.DB.Color> objectsColorsVGOverrides)
        {
            hiddenObjectsVGOverrides = new HashSet<ulong>();
            objectsColorsVGOverrides = new Dictionary<ulong, Autodesk.Revit.DB.Color>();

            Dictionary<string, ulong> extIds2LmvIds = new Dictionary<string, ulong>();
            HashSet<string> hiddenExtIds = new HashSet<string>();
            HashSet<string> hiddenExtIdsVGOverrides = new HashSet<string>();
            Dictionary<string, Autodesk.Revit.DB.Color> objectsExtIdsColorVGOverrides = new Dictionary<string, Autodesk.Revit.DB.Color>();

            if (doc != null && view != null && edt != null && ElementId.InvalidElementId != instanceId)
            {
                Element dcElement = doc.GetElement(instanceId);
                if (dcElement != null)
                {
                    DirectContext3DHandleOverrides hso = view.GetDirectContext3DHandleOverrides();
                    if (hso != null)
                    {
                        DirectContext3DHandleSettings hs = hso.GetDirectContext3DHandleSettings(doc, dcElement.GetTypeId());
                        if (hs != null)
                        {
                            // read props to query filtering...
                            string strProjectId = null, strProjectRegion = null, strProjectVersion = null, 
                                   strProjectViewName = null, strItemId = null;
                            var pi = edt.GetPropertiesInformation();
                            if (pi != null)
                            {
                                pi.TryGetValue(LinkProperties.ProjectId.ToString(), out strProjectId);
                                pi.TryGetValue(LinkProperties.ProjectRegion.ToString(), out strProjectRegion);
                                pi.TryGetValue(LinkProperties.DisplayVersion.ToString(), out strProjectVersion);
                                pi.TryGetValue(LinkProperties.ViewName.ToString(), out strProjectViewName);
                                pi.TryGetValue(LinkProperties.ItemId.ToString(), out strItemId);
                            }

                            var gd = hs.GetAllDirectContext3DGraphicsSettings();
                            if (gd.Count > 0)
                            {
                                foreach (var kv in gd)
                                {
                                    DirectContext3DGraphicsData dc3dkey = kv.Key;
                                    DirectContext3DGraphicsSettings dc3dval = kv.Value;

                                    // The graphics setting's Visibility flag is inverted into this
                                    // local. So "visible" here means the override hides the
                                    // objects, and such objects go into the hidden sets below.
                                    bool visible = !dc3dval.Visibility;
                                    Autodesk.Revit.DB.Color color = null;
                                    if (dc3dval.Color != null && dc3dval.Color.IsValid)
                                    {
                                        // convert color based on theme
                                        color = Autodesk.Revit.DB.DirectContext3D.DrawContext.ConvertColorBasedOnTheme(dc3dval.Color);
                                    }

                                    if (visible || color != null)
                                    {
                                        if (dc3dkey.GraphicsType == DirectContext3DGraphicsType.Category)
                                        {
                                            // get objects in category list if available from cache
                                            var objsInCateg = ModelViewObjects.GetObjectExternalIdsInCategoryFromCache(strProjectId, strProjectRegion, strItemId, strProjectVersion, strProjectViewName, dc3dkey.GraphicsId);

                                            if (objsInCateg != null)
                                            {
                                                // hidden should be a subset of color overrides
                                                foreach (var i in objsInCateg)
                                                {
                                                    if (visible)
                                                        hiddenExtIdsVGOverrides.Add(i);

                                                    if (color != null)
                                                        objectsExtIdsColorVGOverrides.Add(i, color);

                                                    hiddenExtIds.Add(i);
                                                }
                                            }
                                        }
                                        else if (dc3dkey.GraphicsType == DirectContext3DGraphicsType.ExtensibleStorageSchemaName)
                                        {
                                            // ignore 3d links, infer it is checked to have ext ids
                                            hiddenExtIds.Add(dc3dkey.GraphicsId);
                                            hiddenExtIdsVGOverrides.Add(dc3dkey.GraphicsId);
                                        }
                                    }
                                }
                            }

                            // once we have a list of external ids as potentially hiddenExtIds...
                            // convert it to dwg mesh ids the same way as we do the FindObjectKeys...
                            if(hiddenExtIds != null)
                            {
                                // One batched lookup converts every overridden external id to
                                // drawing ids. Ids not present in the current drawing are silently
                                // left out of both outputs.
                                extIds2LmvIds = FindLmvIds(edt, hiddenExtIds.ToHashSet());

                                // 3D links that have ext_id_computed in ids mapping  (FindObjectKeys update this mapping) are not considered here

                                if (extIds2LmvIds.Count > 0)
                                {
                                    if (hiddenExtIdsVGOverrides.Count > 0)
                                    {
                                        foreach (var extId in hiddenExtIdsVGOverrides)
                                        {
                                            ulong id;
                                            if (extIds2LmvIds.TryGetValue(extId, out id))
                                            {
                                                hiddenObjectsVGOverrides.Add(id);
                                            }
                                        }
                                    }

                                    if (objectsExtIdsColorVGOverrides.Count > 0)
                                    {
                                        foreach (var kv in objectsExtIdsColorVGOverrides)
                                        {
                                            ulong id;
                                            if (extIds2LmvIds.TryGetValue(kv.Key, out id))
                                            {
                                                objectsColorsVGOverrides.Add(id, kv.Value);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        public string GetObjectCategory(ExternalDataType data, int objectKey)
        {
            string strCat = string.Empty;
            if(data != null)
            {
                string strProjectId = null, strProjectRegion = null, strProjectVersion = null, 
                       strProjectViewName = null, strItemId = null;
                var pi = data.GetPropertiesInformation();
                if (pi != null)
                {
                    pi.TryGetValue(LinkProperties.ProjectId.ToString(), out strProjectId);
                    pi.TryGetValue(LinkProperties.ProjectRegion.ToString(), out strProjectRegion);
                    pi.TryGetValue(LinkProperties.DisplayVersion.ToString(), out strProjectVersion);
                    pi.TryGetValue(LinkProperties.ViewName.ToString(), out strProjectViewName);
                    pi.TryGetValue(LinkProperties.ItemId.ToString(), out strItemId);
                }

                // get linked model object id and query it's category
				string strItemViewObjectId = GetExternalObjectOriginalId(data, objectKey);
                strCat = ModelViewObjects.GetObjectCategory(strProjectId, strProjectRegion, strItemId, strProjectVersion, strProjectViewName, strItemViewObjectId);
            }

            return strCat;
        }

        private void GetInstanceVisibilityGraphicsOverrides(Document doc, View view, ElementId instanceId, 
             out bool visible, out Autodesk.Revit.DB.Color overrideColor)
        {
            visible = true;
            overrideColor = null;

            if (doc == null || view == null || ElementId.InvalidElementId == instanceId)
            {
                return;
            }

            var dcElement = doc.GetElement(instanceId);
            if (dcElement != null)
            {
                DirectContext3DHandleOverrides hso = view?.GetDirectContext3DHandleOverrides();
                if (hso != null)
                {
                    DirectContext3DHandleSettings hs = hso.GetDirectContext3DHandleSettings(doc, dcElement.GetTypeId());
                    if (hs != null)
                    {
                        // The type-level setting is read first. The instance-level setting is
                        // consulted only while the type is still visible, so it can hide but never
                        // reveal.
                        visible = hs.Visibility;

                        var color = hs.GetColor();
                        if (color != null && color.IsValid)
                        {
                            // Convert testing artificial colors
                            overrideColor = Autodesk.Revit.DB.DirectContext3D.DrawContext.ConvertColorBasedOnTheme(color);
                        }
                    }

                    // check extensible storage graphics overrides first!
                    if (visible)
                    {
                        // check native graphics overrides
                        var hsInst = hso.GetDirectContext3DHandleSettings(doc, dcElement.Id);
                        if (hsInst != null)
                        {
                            visible = hsInst.Visibility;
                        }
                    }

                    // In reveal-hidden mode a hidden instance is still drawn, but tinted with the
                    // reveal color instead of being skipped.
                    if (visible == false)
                    {
                        var temporaryViewModes = view.TemporaryViewModes;
                        if (temporaryViewModes != null && temporaryViewModes.RevealHiddenElements)
                        {
                            overrideColor = Utilities.GetRevealHiddenElementsColor_AdjustedForBackground();
                        }
                    }
                }
            }
        }

        public bool IsElementVisibleAccordingToGraphicsOverrides(Document doc, View view, ExternalDataType edt, ElementId typeId, string prevVersion, string objectId)
        {
            bool bRetVisible = true;
            // Hiding all coordination model handles in the view overrides every per-type and
            // per-object setting.
            if (view?.AreCoordinationModelHandlesHidden == true)
            {
                bRetVisible = false;
            }
            else
            {
                var hso = view?.GetDirectContext3DHandleOverrides();
                if (hso != null)
                {
                    DirectContext3DHandleSettings ds = hso.GetDirectContext3DHandleSettings(doc, typeId);
                    if (ds != null)
                    {
                        if (!ds.Visibility)
                        {
                            // data type instance hidden
                            bRetVisible = false;
                        }
                        else
                        {
                            IDictionary<DirectContext3DGraphicsData, DirectContext3DGraphicsSettings> vgoOverrideData = ds.GetAllDirectContext3DGraphicsSettings();
                            if (vgoOverrideData.Count > 0)
                            {
                                string strProjectId = null, strProjectRegion = null, strProjectVersion = null, strProjectViewName = null, strItemId = null;
                                // Project properties are read only when some category is hidden,
                                // since only category checks need the cached category lists.
                                if (vgoOverrideData.Any(vgo => { return !vgo.Value.Visibility && vgo.Key.GraphicsType == DirectContext3DGraphicsType.Category; }))
                                {
                                    var pi = edt.GetPropertiesInformation();
                                    if (pi != null)
                                    {
                                        pi.TryGetValue(LinkProperties.ProjectId.ToString(), out strProjectId);
                                        pi.TryGetValue(LinkProperties.ProjectRegion.ToString(), out strProjectRegion);
                                        if (!string.IsNullOrEmpty(prevVersion))
                                        {
                                            strProjectVersion = prevVersion;
                                        }
                                        else
                                        {
                                            pi.TryGetValue(LinkProperties.DisplayVersion.ToString(), out strProjectVersion);
                                        }

                                        pi.TryGetValue(LinkProperties.ViewName.ToString(), out strProjectViewName);
                                        pi.TryGetValue(LinkProperties.ItemId.ToString(), out strItemId);
                                    }
                                }

                                foreach (var vgo in vgoOverrideData)
                                {
                                    DirectContext3DGraphicsSettings vgoSetting = vgo.Value;
                                    if (vgoSetting.Visibility == false)
                                    {
                                        DirectContext3DGraphicsData vgoData = vgo.Key;
                                        if (vgoData.GraphicsType == DirectContext3DGraphicsType.Category)
                                        {
                                            var objsInCateg = ModelViewObjects.GetObjectExternalIdsInCategoryFromCache(strProjectId, strProjectRegion, strItemId, strProjectVersion, strProjectViewName, vgoData.GraphicsId);
                                            if (objsInCateg != null && objsInCateg.Contains(objectId))
                                            {
                                                // veto visibility of objects in hidden category
                                                bRetVisible = false;
                                                break;
                                            }
                                        }
                                        else if (vgoData.GraphicsType == DirectContext3DGraphicsType.ExtensibleStorageSchemaName)
                                        {
                                            // only for main version, not optimised to work for other versions
                                            if (string.IsNullOrEmpty(prevVersion))
                                            {
                                                if (vgoData.GraphicsId.Equals(objectId))
                                                {
                                                    // veto visibility of objects with prim path
                                                    bRetVisible = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return bRetVisible;
        }

        public void CacheSelectedRevitElementIds(System.Collections.Generic.ISet<ElementId> elemIds)
        {
            if (elemIds != null)
            {
                // The selection set is replaced wholesale. A null set leaves the previous
                // selection in force.
                _selectedElementIds = new System.Collections.Generic.HashSet<ElementId>(elemIds);
            }
        }

        public static void DeleteTemporaryFolder(string folder)
        {
            try
            {
                if(Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
            catch(Exception e)
            {
                string msg = "Could not delete temporary folder:" + e.Message;
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo(msg, "Jane Roe", "29-Jul-2025");
            }
        }
    }
}
