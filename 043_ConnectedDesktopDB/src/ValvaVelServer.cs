using System.Linq;

namespace ConnectedDesktopDB
{
    class ValvaVelServer : ValvaVelServerBase<ValvaVelItem, string>
    {
        /// <summary>
        /// The version comes from the API item's LastModifiedDate. A null wrapper or a wrapper with
        /// no API item falls back to the base implementation.
        /// </summary>
        protected override string GetItemLastModifiedTimeAsVersion(ValvaVelItem resourceItem)
        {
            if (resourceItem != null && resourceItem.m_item != null)
            {
                var lastChangedTime = resourceItem.m_item.LastModifiedDate;
                return GetVersionFromTime(lastChangedTime);
            }
            return base.GetItemLastModifiedTimeAsVersion(resourceItem);
        }

        internal override bool CanDoBatchLoad()
        {
            return true;
        }

        internal override string GetInSessionPathFromItem(ValvaVelItem item)
        {
            if (IsNullItem(item))
            {
                return string.Empty;
            }

            var localRootFolderName = ValvaVelAPIWrapper.GetDataSourceInstanceById(item.m_item.DriveId)?.Name;
            // If the drive id no longer resolves to a named instance, the result is "" as it is
            // for a null item, so callers never get a path without its prefix.
            if (string.IsNullOrEmpty(localRootFolderName))
            {
                return string.Empty;
            }
            var sFullPathInternal = PathUtils.UseAltSeparators(item.m_item.RelativePath);
            return localRootFolderName + "://" + sFullPathInternal;
        }

        public override string GetFullPathFromJournalPath(string journalPath)
        {
            // Reverses GetInSessionPathFromItem by taking the text before the first "://" as the
            // instance name and the next piece as the relative path. Input without "://" has only
            // one part, so indexing [1] throws IndexOutOfRangeException.
            var journalPathParts = journalPath.Split(new[] { "://" }, System.StringSplitOptions.None);
            var variableName = journalPathParts[0];
            var pathInternal = journalPathParts[1];
            var fullPath = GetFullPathByRelativePath(ValvaVelAPIWrapper.GetDataSourceInstanceByName(variableName).Id, pathInternal);
            return PathUtils.UseDirectorySeparators(fullPath);
        }

        internal override string GetFullPathByRelativePath(System.Guid dsiGuid, string relativePath)
        {
            // Path.Combine returns relativePath unchanged when it is already rooted, so the drive
            // root is used only for relative input.
            return System.IO.Path.Combine(ValvaVelAPIWrapper.GetRootPath(dsiGuid), relativePath);
        }

        private static string GetFirstFolder(string path)
        {
            string dir;
            while (!string.IsNullOrEmpty(dir = System.IO.Path.GetDirectoryName(path)))
            {
                path = dir;
            }
            return path;
        }

        /// <summary>
        /// Every exception from the lookup is read as an invalid name, so this check reports false
        /// instead of throwing.
        /// </summary>
        protected internal override bool IsValidDriveName(string driveName)
        {
            try
            {
                var dataSourceInstance = ValvaVelAPIWrapper.GetDataSourceInstanceByName(driveName);
                return dataSourceInstance != null;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        internal override bool IsNullItem(ValvaVelItem resourceItem)
        {
            // This is the null rule used throughout the class: the wrapper is null or it holds no
            // API item.
            return ((resourceItem == null) || (resourceItem.m_item == null));
        }

        internal override ValvaVelItem GetItemFromExternalResourceReference(Autodesk.Revit.DB.ExternalResourceReference resourceReference)
        {
            // A single reference goes through the batch path as a one-element request, so the
            // lookup logic lives in one place.
            var reqList = new System.Collections.Generic.List<ResourceRefData>() { new ResourceRefData() { ResRef = resourceReference } };
            try
            {
                var loadedList = GetItemsFromExternalResourceReferences(reqList);
                if (loadedList.Count == 0)
                {
                    // The list is empty when the reference's key was not returned by the API or
                    // its CDX_TYPE is not one of the two resolved types.
                    return null;
                }
                // Single throws if more than one item comes back. With one request that would need
                // duplicate visits, which one reference cannot produce. The exception is not an
                // ValvaVelException, so it is not caught below.
                var item = loadedList.Single();
                if (IsNullItem(item))
                {
                    // GetItemsFromExternalResourceReferences wraps null API items as well, so such
                    // a wrapper is turned into ValvaVelInternalException instead of being
                    // returned.
                    throw new ValvaVelInternalException();
                }
                return item;
            }
            catch (ValvaVelException e)
            {
                // The error code is logged with no item attached, and the caller gets the same
                // null as for a reference that was not found.
                ValvaVelLogger.LogItem(null, e.Error.ToString(), "GetItemFromExternalResourceReference");
                return null;
            }
        }

        /// <summary>
        /// Matches the wrapper's batch lookups: a list of keys goes in and a map from each key to
        /// its API item comes out.
        /// </summary>
        private delegate System.Collections.Generic.Dictionary<string, Autodesk.DesktopConnector.API.Item> APIFunc(System.Collections.Generic.List<string> list);
        private delegate void VisitItemFunc(ResourceRefData err, Autodesk.DesktopConnector.API.Item item);

        private void VisitItemsByExternalResourceReferences(System.Collections.Generic.List<ResourceRefData> resourceRefData, VisitItemFunc visitFunc)
        {
            // Only these two CDX_TYPE values are resolved. References of any other type are
            // grouped but never looked up, so the visitor is never called for them.
            var CDX_special_types_map_to_get_functions = new System.Collections.Generic.Dictionary<string, APIFunc>();
            CDX_special_types_map_to_get_functions.Add("CDX_FILE_ID", ValvaVelAPIWrapper.GetItemsByPersistableIds);
            CDX_special_types_map_to_get_functions.Add("CDX_FILE_PATH", ValvaVelAPIWrapper.GetItemsByFullPaths);

            // Every reference must carry "CDX_TYPE". The dictionary indexer throws
            // KeyNotFoundException for a reference without it, before any lookup runs.
            var resRefMap = resourceRefData.GroupBy(resRefData => resRefData.ResRef.GetReferenceInformation()["CDX_TYPE"]).
                                            ToDictionary(grp => grp.Key, grp => grp.ToList());

            foreach (var cdxSpecialTypesGetFunction in CDX_special_types_map_to_get_functions)
            {
                var cdxSpecialType = cdxSpecialTypesGetFunction.Key;
                var apiGetItemsFunc = cdxSpecialTypesGetFunction.Value;

                if (resRefMap.ContainsKey(cdxSpecialType))
                {
                    var resRefsForType = resRefMap[cdxSpecialType];
                    var fileIds = resRefsForType.Select(resRef => resRef.ResRef.GetReferenceInformation()[cdxSpecialType]).ToList();

                    // The wrapper is called once per type, with one key per reference in that
                    // group.
                    var map = apiGetItemsFunc(fileIds);

                    resRefsForType.ForEach(
                        resRef =>
                        {
                            var workingItemKey = resRef.ResRef.GetReferenceInformation()[cdxSpecialType];
                            // The visitor runs only for keys present in the returned map, but a
                            // key mapped to null is still visited. For example, three file-id
                            // references answered by a map holding two keys, one of them null,
                            // give two visits, one of them with a null item.
                            if (map.ContainsKey(workingItemKey))
                            {
                                visitFunc(resRef, map[workingItemKey]);
                            }
                        });
                }
            }
        }

        internal override System.Collections.Generic.List<ItemAndRef> GetItemsAndRefs(System.Collections.Generic.List<ResourceRefData> loadReqIdERRs)
        {
            var listOut = new System.Collections.Generic.List<ItemAndRef>();
            // A null item marks the reference NotFound and adds nothing. A found item stores its
            // server path on the reference and adds the pair. References that are never visited
            // keep their status.
            VisitItemFunc visitFunc = (resourceRefData, item) =>
            {
                if (resourceRefData != null)
                {
                    if (item == null)
                    {
                        resourceRefData.ResStatus = ResourceItemStatus.NotFound;
                    }
                    else
                    {
                        var valvaVelItem = new ValvaVelItem(item);
                        resourceRefData.FilePath = BuildFullServerPath(valvaVelItem);
                        listOut.Add(new ItemAndRef() { Item = valvaVelItem, Ref = resourceRefData });
                    }
                }
            };
            VisitItemsByExternalResourceReferences(loadReqIdERRs, visitFunc);
            return listOut;
        }

        internal override System.Collections.Generic.List<ValvaVelItem> GetItemsFromExternalResourceReferences(System.Collections.Generic.List<ResourceRefData> resourceRefData)
        {
            System.Collections.Generic.List<ValvaVelItem> items = new System.Collections.Generic.List<ValvaVelItem>();
            // Null API items are wrapped too, so this list can hold wrappers without an item.
            // GetItemFromExternalResourceReference checks for that.
            VisitItemFunc visitFunc = (resRef, item) => items.Add(new ValvaVelItem(item));
            VisitItemsByExternalResourceReferences(resourceRefData, visitFunc);
            return items;
        }

        internal override ValvaVelItem GetItemFromFullPath(string fullPath)
        {
            var item = new ValvaVelItem(ValvaVelAPIWrapper.GetItemByFullPath(fullPath));
            // A wrapper is always built, and null is returned when the API found no item.
            return (item.m_item != null) ? item : null;
        }

        internal override bool IsPathInWorkspace(string fullPath)
        {
            try
            {
                // Only ArgumentException and PathTooLongException become false. Any other
                // exception from the wrapper propagates.
                return ValvaVelAPIWrapper.IsFileInWorkspace(fullPath);
            }
            catch (System.ArgumentException)
            {
                //Can occur with paths that are badly formatted
                return false;
            }
            catch (System.IO.PathTooLongException)
            {
                //Can occur with paths that are too long to create a substring
                return false;
            }
        }

        internal override System.Collections.Generic.List<ValvaVelItem> GetItemsFromFullPaths(System.Collections.Generic.List<string> fullPaths)
        {
            System.Collections.Generic.List<ValvaVelItem> rv = new System.Collections.Generic.List<ValvaVelItem>();
            // Paths that map to null are dropped, so the result can be shorter than the input, and
            // positions do not line up with fullPaths.
            foreach (var kvp in ValvaVelAPIWrapper.GetItemsByFullPaths(fullPaths))
            {
                if (kvp.Value != null)
                {
                    rv.Add(new ValvaVelItem(kvp.Value));
                }
            }
            return rv;
        }

        internal override void FileClosedWithinRunningProcess(string path)
        {
            ValvaVelAPIWrapper.FileClosedWithinRunningProcess(path);
        }

        internal override void SyncItem(ValvaVelItem item)
        {
            ValvaVelAPIWrapper.SyncItem(item.m_item);
        }

        internal override void TranslateItem(ValvaVelItem item)
        {
            // The translation goes to a temp folder that Revit derives from the item's workspace
            // path.
            ValvaVelAPIWrapper.TranslateItem(item.m_item, Autodesk.Revit.DB.ExternalFileUtils.GetFileBasedTempFolder(item.m_item.WorkspacePath));
        }

        internal override long GetItemSize(ValvaVelItem resourceItem)
        {
            return ValvaVelAPIWrapper.GetItemSize(resourceItem.m_item);
        }

        internal override long GetItemVersion(ValvaVelItem resourceItem)
        {
            return ValvaVelAPIWrapper.GetItemVersion(resourceItem.m_item);
        }

        internal override void SyncItems(System.Collections.Generic.List<ValvaVelItem> valvaVelItems)
        {
            // The wrappers are unwrapped so that all items are synced in one wrapper call.
            System.Collections.Generic.List<Autodesk.DesktopConnector.API.Item> items = new System.Collections.Generic.List<Autodesk.DesktopConnector.API.Item>();
            foreach (var item in valvaVelItems)
            {
                items.Add(item.m_item);
            }
            ValvaVelAPIWrapper.SyncItems(items);
        }

        internal static string GetGuidFromItem(ValvaVelItem item)
        {
            var guid = ValvaVelAPIWrapper.GetPermanentIdByItem(item.m_item);
            if (guid != null)
            {
                return guid;
            }
            return null;
        }

        internal ValvaVelItem GetItemForSerializationFromFullPath(string fullPath)
        {
            // Returns null both for a missing item and for one that is not yet on the server.
            // GetReferenceMapFromFullPath then stores the path instead of an id.
            ValvaVelItem item = GetItemFromFullPath(fullPath);
            if (item == null)
            {
                return null;
            }
            if (! item.m_item.IsOnServer)
            {
                //There are no guids unless the file is on server
                return null;
            }
            return item;
        }

        internal override System.Collections.Generic.Dictionary<string, string> GetReferenceMapFromFullPath(string fullPath)
        {
            var item = GetItemForSerializationFromFullPath(fullPath);
            var refMap = new System.Collections.Generic.Dictionary<string, string>();
            // Every map gets "CDX_SDK_VER" set to "2.1", plus "CDX_TYPE", whose value names the
            // key that holds the locator. For a local-only "C:\x.rvt" this gives CDX_TYPE
            // "CDX_FILE_PATH" and CDX_FILE_PATH "C:\x.rvt".
            refMap["CDX_SDK_VER"] = "2.1";
            // The Revit debug mode forces the path form even for items that are on the server.
            if (IsNullItem(item) || Autodesk.Revit.DB.ExternalResourceReferenceDebugModes.ForceNoPermanentIdForDesktopConnector())
            {
                refMap["CDX_TYPE"] = "CDX_FILE_PATH";
                refMap["CDX_FILE_PATH"] = fullPath;
            }
            else
            {
                //get the file id from the item using api
                try
                {
                    refMap["CDX_TYPE"] = "CDX_FILE_ID";
                    // An ApiException raised while reading the permanent id leaves this method
                    // unchanged.
                    refMap["CDX_FILE_ID"] = GetGuidFromItem(item);
                }
                catch (Autodesk.DesktopConnector.API.ApiException)
                {
                    throw;
                }
            }

            return refMap;
        }

        public override bool IsResourceWellFormed(Autodesk.Revit.DB.ExternalResourceReference extRef)
        {
            // Requires the same keys that GetReferenceMapFromFullPath writes, and the value of
            // CDX_TYPE must itself be a key. The type is not checked against the two resolved
            // values, so a well-formed reference can still resolve to no item.
            var info = extRef.GetReferenceInformation();
            if (!info.ContainsKey("CDX_SDK_VER"))
            {
                return false;
            }
            if (!info.ContainsKey("CDX_TYPE"))
            {
                return false;
            }
            var type = info["CDX_TYPE"];
            if (!info.ContainsKey(type))
            {
                return false;
            }
            return true;
        }

        internal override string GetSavedPath(ValvaVelItem resourceItem)
        {
            if (IsNullItem(resourceItem))
            {
                return "";
            }
            string rootDriveName = ValvaVelAPIWrapper.GetRootPath(resourceItem.m_item.DriveId);
            // The root path and the relative path are joined with "/", unlike Path.Combine in
            // GetFullPathByRelativePath.
            return rootDriveName + "/" + resourceItem.m_item.RelativePath;
        }

        internal override System.Collections.Generic.List<string> GetSavedPaths(System.Collections.Generic.List<ValvaVelItem> resourceItems)
        {
            System.Collections.Generic.List<string> listPaths = new System.Collections.Generic.List<string>();
            foreach (var valvaVelItem in resourceItems)
            {
                if (IsNullItem(valvaVelItem))
                {
                    // Null items are skipped, so the returned list can be shorter than
                    // resourceItems and does not keep their positions.
                    continue;
                }
                var rootDriveName = ValvaVelAPIWrapper.GetRootPath(valvaVelItem.m_item.DriveId);
                listPaths.Add(rootDriveName + "/" + valvaVelItem.m_item.RelativePath);
            }
            return listPaths;
        }
    }
}
