using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.DesktopConnector.API;

namespace ConnectedDesktopDB
{
    /// <summary>
    /// An external resource server supporting BIM 360 Docs.
    /// </summary>
    abstract class ValvaVelServerBase<T, S> : IExternalResourceServerInternal
    {
        /// <summary>
        /// Per-reference result of the sync check, which UpdateLoadData later turns into a load
        /// status.
        /// </summary>
        internal enum ResourceItemStatus
        {
            OutOfDate = 0,
            UpToDate = 1,
            UpToDateButDownload = 2,
            NotFound = 3,
            FailToKnow = 4,
        }
        /// <summary>
        /// Working record for one load request during batch preprocessing. Its version and
        /// in-session path are updated in place.
        /// </summary>
        internal class ResourceRefData
        {
            internal Guid LoadReqId { get; set; }
            internal ExternalResourceReference ResRef { get; set; }
            internal ExternalResourceType ResType { get; set; }
            internal ResourceItemStatus ResStatus { get; set; }
            internal string FilePath { get; set; }
        }

        // Internal data structure storing the types, supported file extensions, and the methodology
        // to handle these types.
        internal enum ResourceType
        {
            FileBasedResourceType = 0,   // "file based" resource types. Use a function GetPathForExternalFileReference to provide the path to revit
            KeyBasedResourceType = 1,    // "key" based resource types. 
            LMVBasedResourceType = 2,    // BIM360 only supported resource type. Handled specially because it is not a file in the path provided.
            UnknownResourceType = 3      // Unknown. When not provided.
        }
        class ResourceTypeData
        {
            internal string[] Extensions { get; set; }
            internal ResourceType ResType { get; set; }
        }
        private delegate void LoadResourceFunc(ExternalResourceType resourceType,
                                          ExternalResourceLoadContent content,
                                          T resourceItem);

        protected static Dictionary<Guid, ValvaVelErrorData> m_errorMap;
        protected static Guid m_currentLoadRequest;
        private static FailureDefinitionId m_failureDefId;
        private static FailureDefinition m_failureDef;
        private static Dictionary<ExternalResourceType, ResourceTypeData> m_supportedTypes;
        private static Dictionary<ResourceType, LoadResourceFunc> m_LoadResourceFuncMap;
        private static Dictionary<Guid, Tuple<ExternalResourceLoadData, string>> m_batchLoadData;

#region Support resource types
        /// <summary>
        /// Every constructed instance resets the shared static state, including the error map, the
        /// batch cache and the failure definition. A second instance therefore discards errors
        /// recorded by the first.
        /// </summary>
        public ValvaVelServerBase()
        {
            m_errorMap = new Dictionary<Guid, ValvaVelErrorData>();
            m_currentLoadRequest = Guid.Empty;
            // This fixed GUID identifies the failure that GetUpdatedResourceDataForWorksharing
            // reports when a reference cannot be converted.
            m_failureDefId = new FailureDefinitionId(new Guid("DC41842A-B7A7-4841-8EB9-0C496F3D4817"));
            m_failureDef = FailureDefinition.CreateFailureDefinition(
                        m_failureDefId, FailureSeverity.Error, ConnectedDesktopDBResource.LocalFileFailureMessage);
            m_failureDef.AddResolutionType(FailureResolutionType.DeleteElements, 
                ConnectedDesktopDBResource.DeleteElementsButton, typeof(DeleteElements));
            m_batchLoadData = new Dictionary<Guid, Tuple<ExternalResourceLoadData, string>>();
            
            m_supportedTypes = new Dictionary<ExternalResourceType, ResourceTypeData>
            {
                {   ExternalResourceTypes.BuiltInExternalResourceTypes.CADLink,
                    new ResourceTypeData {
                        // the value of the built-in CADLink type is only valid since Revit 2015.
                        // Please test carefully when introducing the built-in type into previous release
                        Extensions = new [] { ".dwg", ".dxf", ".dgn", ".sat", ".skp", ".axm", ".stl", ".obj", ".3dm", ".step", ".stp", ".stpz" },
                        ResType = ResourceType.FileBasedResourceType
                    }
                },
                {   ExternalResourceTypes.BuiltInExternalResourceTypes.IFCLink,
                    new ResourceTypeData {
                        Extensions = new [] { ".ifc", ".ifcxml", ".ifczip" },
                        ResType = ResourceType.FileBasedResourceType
                    }
                },
                 {
                    ExternalResourceTypes.BuiltInExternalResourceTypes.DWFMarkup,
                    new ResourceTypeData
                    {
                        Extensions = new[] { ".dwf", ".dwfx" },
                        ResType = ResourceType.FileBasedResourceType
                    }
                },
                {   ExternalResourceTypes.BuiltInExternalResourceTypes.RevitLink,
                    new ResourceTypeData {
                        Extensions = new [] { ".rvt" },
                        ResType = ResourceType.FileBasedResourceType
                    }
                },
                {   ExternalResourceTypes.BuiltInExternalResourceTypes.PointCloud,
                    new ResourceTypeData {
                        Extensions = new [] { ".rcp", ".rcs" },
                        ResType = ResourceType.FileBasedResourceType
                    }
                },
                {   ExternalResourceTypes.BuiltInExternalResourceTypes.KeynoteTable,
                    new ResourceTypeData {
                        Extensions = new [] { ".txt" },
                        ResType = ResourceType.KeyBasedResourceType
                    }
                },
                {   ExternalResourceTypes.BuiltInExternalResourceTypes.AssemblyCodeTable,
                    new ResourceTypeData {
                        Extensions = new [] { ".txt" },
                        ResType = ResourceType.KeyBasedResourceType
                    }
                },
                {   ExternalResourceTypes.BuiltInExternalResourceTypes.TopographyLink,
                      new ResourceTypeData {
                        Extensions = new [] {  ".xml", ".zip", ".dwg" },
                        ResType = ResourceType.LMVBasedResourceType
                    }
                }
            };
            // These calls add to m_supportedTypes, so they must run after the dictionary is
            // created. Dictionary.Add throws if a type is already registered.
            SetUpDecalTypes();
            SetUpImageTypes();
            SetUpMaterialTextureTypes();
            // Every ResourceType used in m_supportedTypes needs an entry here, or
            // GetLoadResourceFuncForResourceType throws KeyNotFoundException. UnknownResourceType
            // has no loader.
            m_LoadResourceFuncMap = new Dictionary<ResourceType, LoadResourceFunc>() {
                { ResourceType.FileBasedResourceType, LoadFileBasedResource },
                { ResourceType.KeyBasedResourceType, LoadKeyBasedResource },
                { ResourceType.LMVBasedResourceType, LoadLMVBasedResource }
            };
        }
        internal virtual String ServerName { get { return "ValvaVel Internal"; } }

        // For internal use only; not a part of the IExternalResourceServer contract.
        internal ValvaVelErrorData GetInternalError(Guid loadRequestId)
        {
            // Returns null when no error was recorded for this request.
            if (!m_errorMap.ContainsKey(loadRequestId))
                return null;
            ValvaVelErrorData errData;
            m_errorMap.TryGetValue(loadRequestId, out errData);
            return errData;
        }
        
        /// <summary>
        /// Returns whether this server knows how to handle the provided external resource type.
        /// </summary>
        /// <param name="resourceType">The external resource type. Please refer to ExternalResourceTypes enum values.</param>
        /// <returns>True if this server supports this external resource type, otherwise false.</returns>
        public bool SupportsExternalResourceType(ExternalResourceType resourceType)
        {
            return m_supportedTypes.ContainsKey(resourceType);
        }

        /// <summary>
        /// Returns whether this server supports this file extension within the provided external resource type.
        /// </summary>
        /// <param name="resourceType">The external resource type. Please refer to ExternalResourceTypes enum values.</param>
        /// <param name="extension">The file extension. Please make sure that the extension follows the
        /// format in the GetPathExternalFileReference API.</param>
        /// <returns>True if this server supports this file extension for this resource type</returns>
        internal bool SupportsFileExtensionForResourceType(ExternalResourceType resourceType, string extension)
        {
            // First check the type is supported.
            if (!SupportsExternalResourceType(resourceType))
            {
                return false;
            }
            // And if type is supported, check to see whether the extension is supported.
            return Array.Exists(m_supportedTypes[resourceType].Extensions, (string ext) =>
            {
                return String.Equals(ext, extension, StringComparison.CurrentCultureIgnoreCase);
            });
        }

        private LoadResourceFunc GetLoadResourceFuncForResourceType(ExternalResourceType resourceType)
        {
            // This lookup throws for a type that SupportsExternalResourceType would reject.
            return m_LoadResourceFuncMap[m_supportedTypes[resourceType].ResType];
        }

        private void SetUpDecalTypes()
        {
            var decalType = new ResourceTypeData
            {
                Extensions = new[] { ".bmp", ".jpg", ".jpeg", ".png", ".tif" },
                ResType = ResourceType.FileBasedResourceType
            };
            m_supportedTypes.Add(ExternalResourceTypes.BuiltInExternalResourceTypes.DecalImage, decalType);
        }

        private void SetUpImageTypes()
        {
            var imageType = new ResourceTypeData
            {
                Extensions = new[] { ".bmp", ".jpg", ".jpeg", ".pdf", ".png", ".tif" },
                ResType = ResourceType.FileBasedResourceType
            };
            m_supportedTypes.Add(ExternalResourceTypes.BuiltInExternalResourceTypes.Image, imageType);
        }

        private void SetUpMaterialTextureTypes()
        {
            var materialType = new ResourceTypeData
            {
                Extensions = new[] { ".jpg", ".jpeg", ".png", ".tif", ".tiff", ".bmp", ".exr", ".hdr", ".dib", ".pcx", ".gif", ".tga", ".rle" },
                ResType = ResourceType.FileBasedResourceType
            };
            m_supportedTypes.Add(ExternalResourceTypes.BuiltInExternalResourceTypes.MaterialTexture, materialType);
        }
#endregion

        /// <summary>
        /// The version is the UTC tick count in invariant digits. For example, 2020-01-01T00:00:00Z
        /// gives 637134336000000000. The fixed culture keeps the string identical on every machine.
        /// </summary>
        protected string GetVersionFromTime(DateTime time)
        {
            System.Globalization.CultureInfo culInfo = new System.Globalization.CultureInfo("en-us");
            return time.ToUniversalTime().Ticks.ToString(culInfo);
        }

        protected virtual string GetItemLastModifiedTimeAsVersion(T resourceItem)
        {
            return GetVersionFromTime(DateTime.MinValue);
        }

        internal virtual T GetItemFromExternalResourceReference(ExternalResourceReference resourceReference)
        {
            return default(T);
        }

        internal virtual List<T> GetItemsFromExternalResourceReferences(List<ResourceRefData> resourceRefData)
        {
            return null;
        }

        internal virtual T GetItemFromFullPath(string fullPath)
        {
            return default(T);
        }

        internal virtual bool IsPathInWorkspace(string fullPath)
        {
            return false;
        }

        internal virtual List<T> GetItemsFromFullPaths(List<string> fullPaths)
        {
            return null;
        }

        internal virtual void SyncItem(T resourceItem)
        {
            return;
        }

        internal virtual void TranslateItem(T resourceItem)
        {
            return;
        }

        internal virtual long GetItemSize(T resourceItem)
        {
            return 0;
        }

        internal virtual long GetItemVersion(T resourceItem)
        {
            return 0;
        }

        internal virtual void SyncItems(List<T> resourceItem)
        {
            return;
        }

        internal virtual void FileClosedWithinRunningProcess(string path)
        {
            //Nothing to delete if no worksharing conflict. 
        }

        internal virtual Dictionary<string, string> GetReferenceMapFromFullPath(string fullPath)
        {
            return new Dictionary<string, string>();
        }
        #region --- IExternalResourceServer ---

        /// <summary>
        /// Returns the current version status of the resource.
        /// </summary>
        /// <param name="extRef">The reference of the resource</param>
        /// <returns>The current version status of the resource.</returns>
        public ResourceVersionStatus GetResourceVersionStatus(ExternalResourceReference extRef)
        {
            try
            {
                if (!IsResourceWellFormed(extRef))
                {
                    return ResourceVersionStatus.Conflict;
                }
                T item = GetItemFromExternalResourceReference(extRef);
                // A version of the form "v<number>" comes from Desktop Connector item versions, as
                // written by UpdateVersionStringIfNecessary. Any other value is treated as a UTC
                // tick count taken from the last write time. For example, "v7" is compared with
                // GetItemVersion equal to 7, and text after "v" that does not parse gives
                // Conflict.
                if (extRef.Version.StartsWith("v"))
                {
                    long verDigits;
                    if (!long.TryParse(extRef.Version.Substring(1), out verDigits))
                    {
                        return ResourceVersionStatus.Conflict;
                    }
                    else
                    {
                        if (GetItemVersion(item) != verDigits)
                        {
                            return ResourceVersionStatus.OutOfDate;
                        }
                        else
                        {
                            return ResourceVersionStatus.Current;
                        }
                    }
                }

                // Fall back to getting last modified time.
                string fullserverPath = BuildFullServerPath(item);
                if (String.IsNullOrEmpty(fullserverPath))
                {
                    return ResourceVersionStatus.Conflict;
                }
                if (!File.Exists(fullserverPath))
                {
                    return ResourceVersionStatus.Conflict;
                }

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(fullserverPath);
                if (GetVersionFromTime(fileInfo.LastWriteTime) != extRef.Version)
                {
                    return ResourceVersionStatus.OutOfDate;
                }

                // Last write time can fail to update in rare circumstances - double check with the service
                if (GetItemLastModifiedTimeAsVersion(item) != extRef.Version)
                {
                    return ResourceVersionStatus.OutOfDate;
                }

                return ResourceVersionStatus.Current;
            }
            catch (ApiException)
            {
                return ResourceVersionStatus.Conflict;
            }
        }

        /// <summary>
        /// Returns if the resource batch load API can be used.
        /// </summary>
        /// <returns>If batch load is supported</returns>
        public bool SupportBatchLoad()
        {
            return CanDoBatchLoad();
        }

        internal virtual bool CanDoBatchLoad()
        {
            return false;
        }

        /// <summary>
        /// Whether this server has its own naming convention when generating the display names
        /// for external resource references all handled by this server.
        /// If it returns true, Revit will call GetInSessionPath to let this server generating
        /// user visible string for external resources. Such as "ValvaVel:\\folder1\folder2\sub\Drawing.dwg".
        /// </summary>
        public bool HasCustomServerNameForSessionPath()
        {
            return true;
        }

        internal string BuildFullServerPath(T resourceItem)
        {
            // Forward slashes become backslashes. For example, "a/b/c.dwg" becomes "a\b\c.dwg".
            string fullPath = GetSavedPath(resourceItem).Replace("/", "\\");
            return fullPath;
        }

        internal void UpdateVersionStringIfNecessary(ExternalResourceType resourceType, 
                                            T resourceItem, 
                                            ref string version)
        {
            // LMV-based types, and the debug mode, use "v" plus the item version in place of the
            // modified time. This must stay in step with the "v" parsing in
            // GetResourceVersionStatus and with LoadResource.
            if ((m_supportedTypes[resourceType].ResType == ResourceType.LMVBasedResourceType) ||
                 ExternalResourceReferenceDebugModes.UseVersionFromDesktopConnector())
            {
                version = "v" + GetItemVersion(resourceItem).ToString();
            }
        }

        internal bool DoesResourceItemNeedSync(T item, ResourceRefData resourceRefData)
        {
            // Get expensive stuff right at the start so that batch requests should suffer the 
            // penalty just once.
            if (IsNullItem(item))
            {
                resourceRefData.ResStatus = ResourceItemStatus.FailToKnow;
                return false;
            }
            string lastModifiedTime = GetItemLastModifiedTimeAsVersion(item);
            string newInSessionPath = GetInSessionPathFromItem(item);

            // A file outside the synced workspace is reported as NotFound. This check comes before
            // the version comparison, because the version string of a file that was never
            // downloaded cannot be compared.
            if (!IsPathInWorkspace(GetSavedPath(item)))  // Don't trust Version strings for not-downloaded files. Version check will fail later.
            {
                resourceRefData.ResStatus = ResourceItemStatus.NotFound;
                return false;
            }

            UpdateVersionStringIfNecessary(resourceRefData.ResType, item, ref lastModifiedTime);
            // A changed version or a changed in-session path marks the item OutOfDate. The
            // reference is updated in place, so UpdateLoadData later hands the new version and
            // path to Revit.
            if ((resourceRefData.ResRef.Version != lastModifiedTime) ||  // file updated
                resourceRefData.ResRef.InSessionPath != newInSessionPath )  // folder structure changed
            {
                // Update the version for the cases where the file has been updated remotely by another user            
                resourceRefData.ResRef.Version = lastModifiedTime;
                resourceRefData.ResRef.InSessionPath = newInSessionPath;
                resourceRefData.ResStatus = ResourceItemStatus.OutOfDate;
                return true;
            }
            resourceRefData.ResStatus = ResourceItemStatus.UpToDate;
            // If external resource visibility is not set to hidden, double check that the file exists on disk
            // This is necessary for external references with visibility set to hidden. They don't show up
            // in the ExternalResourceUtils.IsReferenceMissingFromDisk API
            if (!ExternalResourceUtils.IsTypeVisibleIfSourceNotFound(resourceRefData.ResType))
            {
                string savedPathOnDisk = BuildFullServerPath(item);
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(savedPathOnDisk);
                bool fileAlreadyOnDisk = fileInfo.Exists && ((fileInfo.Attributes & FileAttributes.Hidden) == 0);
                if (!fileAlreadyOnDisk)
                {
                    resourceRefData.ResStatus = ResourceItemStatus.UpToDateButDownload;
                }
                return !fileAlreadyOnDisk;                      
            }
            return false;
        }

        internal List<string> BuildFullServerPaths(List<T> resourceItems)
        {
            List<string> ret = new List<string>();
            foreach (string savedPath in GetSavedPaths(resourceItems))
            {
                ret.Add(savedPath.Replace("/", "\\"));
            }
            return ret;
        }
        /// <summary>
        /// Provides the display name in the Manage Link UI of the external resource.
        /// </summary>
        /// <param name="err">The reference of the resource</param>
        /// <param name="savedPath">The original display name of this resource at the time the save action
        /// is invoked. User may edit the name in the Save as / Copy Model dialog to provide the new display name.
        /// If the function returns string.Empty, the savedPath will be used by Revit as the final display name.</param>
        /// <returns>An in-session path for this external resource reference</returns>
        public string GetInSessionPath(ExternalResourceReference err, string savedPath)
        {
            try
            {
                T item = GetItemFromExternalResourceReference(err);
                if (IsNullItem(item))
                {
                    return savedPath;
                }
                return GetInSessionPathFromItem(item);
            }
            catch (ApiException)
            {
                return savedPath;
            }
            catch (ValvaVelInternalItemException)
            {
                return savedPath;
            }
        }

        abstract internal bool IsNullItem(T resourceItem);

        internal virtual string GetInSessionPathFromItem(T item)
        {
            return ServerName + "://" + String.Empty;
        }

        private void DownloadItem(T item)
        {
            if (item == null)
                return;

            string fullPath = BuildFullServerPath(item);
            // Before syncing delete the old one if it's exist. Otherwise Revit will complain.
            // A counter test for this using Sync to overwrite a locked temp file results in:
            //  ERROR - Desktop Connector Error: FILEVERSIONNOTFOUND 
            FileClosedWithinRunningProcess(fullPath);
            SyncItem(item);
            return;
        }

        private void ExtractLMVItem(T item)
        {
            if (item == null)
                return;
            TranslateItem(item);
            return;
        }

        private void ExtractLMVItems(List<T> items)
        {
            if ((items == null) ||
                 (items.Count == 0))
            {
                return;
            }
            foreach (T item in items)
            {
                if (item != null)
                {
                    TranslateItem(item);
                }
            }
        }
        
        private void DownloadItems(List<T> items)
        {
            if ((items == null) ||
                 (items.Count == 0))
            {
                return;
            }
            List<T> itemsToBeDownloaded = items.Where((item) =>
            {
                return item != null;
            }).ToList();

            // Every target file in the batch is released before the single SyncItems call, for the
            // same reason as DownloadItem.
            List<string> filesToBeDeleted = BuildFullServerPaths(itemsToBeDownloaded);
            foreach (string fileToBeDeleted in filesToBeDeleted)
            {
                FileClosedWithinRunningProcess(fileToBeDeleted);
            }
            SyncItems(itemsToBeDownloaded);
            return;
        }

        private void LoadKeyBasedResource(ExternalResourceType resourceType, 
                                          ExternalResourceLoadContent content, 
                                          T resourceItem)
        {
            KeyBasedTreeEntriesLoadContent keyBasedContent = content as KeyBasedTreeEntriesLoadContent;
            if (keyBasedContent == null)
            {
                content.LoadStatus = ExternalResourceLoadStatus.Failure;
                return;
            }
            DownloadItem(resourceItem);        // Download.
            // Reset clears the entries from any earlier load, so the content reflects only the
            // file on disk.
            keyBasedContent.Reset();           // Get rid of previous information before loading new information.
            string fullPath = BuildFullServerPath(resourceItem);
            // Load the entry data, fully represented by the data on disk. Also do any parsing/building required.
            bool success = resourceType == ExternalResourceTypes.BuiltInExternalResourceTypes.KeynoteTable
                ? KeynoteEntries.LoadKeynoteEntriesFromFile(fullPath, keyBasedContent)
                : ClassificationEntries.LoadClassificationEntriesFromFile(fullPath, keyBasedContent);
            // BuildEntries runs even when parsing failed; success only decides the final status.
            keyBasedContent.BuildEntries();
            keyBasedContent.LoadStatus = success ? ExternalResourceLoadStatus.Success : ExternalResourceLoadStatus.Failure;
        }

        private void LoadFileBasedResource(ExternalResourceType resourceType, 
                                           ExternalResourceLoadContent content, 
                                           T resourceItem)
        {
            string fullPath = BuildFullServerPath(resourceItem);
            SetFileBasedLoadContent(content, fullPath);
            DownloadItem(resourceItem);
        }

        /// <summary>
        /// This function doesn't work alone. GetItemFromExternalResourceReference needs to be called prior to it 
        /// to determine the hash. Even then, this function returns a snapshot file. DownloadItem must be called after 
        /// it. KeyBased types don't currently support LMV and need to be split out anyway so this function only handles LMV.
        /// </summary>
        /// <param name="resourceType"></param> 
        /// <param name="content"></param>
        /// <param name="hash"></param>
        private void LoadLMVBasedResource(ExternalResourceType resourceType, 
                                          ExternalResourceLoadContent content, 
                                          T resourceItem)
        {
            string fullPath = BuildFullServerPath(resourceItem);
            SetFileBasedLoadContent(content, fullPath);
            ExtractLMVItem(resourceItem);
        }

        private void StoreExceptionAsError(Exception ex, string displayName, List<Guid> loadReqIds)
        {
            ValvaVelErrorData errData = new ValvaVelErrorData(ValvaVelErrorCode.ValvaVelUnknownError, new Dictionary<ValvaVelErrorOtherDataType, string>());
            errData.OtherData.Add(ValvaVelErrorOtherDataType.DisplayName, displayName);
            // Update-required exceptions, including the debug-mode internal ones, map to error
            // codes that the UI can act on. All other exceptions fall back to the unknown error.
            // The same error object is shared by every request id passed in.
            if (ex is DesktopConnectorRequiresUpdateException || ex is ValvaVelInternalExceptionDCRequiresUpdate || ex is DesktopConnectorForcedUpdateException)
            {
                errData.ErrorCode = ValvaVelErrorCode.ValvaVelNeedsUpdate;
            }
            else if (ex is DesktopConnectorNotInstalledException)
            {
                errData.ErrorCode = ValvaVelErrorCode.ValvaVelNotInstalled;
                DesktopConnectorNotInstalledException notInstEx = (DesktopConnectorNotInstalledException)ex;
                // The install location is passed on so the error can offer where to get Desktop
                // Connector.
                errData.OtherData.Add(ValvaVelErrorOtherDataType.ValvaVelInstallURL, notInstEx.InstallLocation.ToString());
            }
            else if (ex is DesktopConnectorNotRunningException)
            {
                errData.ErrorCode = ValvaVelErrorCode.ValvaVelNotRunning;
            }
            else if (ex is DesktopConnectorApiRequiresUpdateException || ex is ValvaVelInternalExceptionDCApiRequiresUpdate) 
            {
                errData.ErrorCode = ValvaVelErrorCode.RevitNeedsUpdate;
            }
            else if (ex is ApiExpectedException)
            {
                errData.ErrorCode = ValvaVelErrorCode.ValvaVelUnknownError;
            }
            else 
            {
                errData.ErrorCode = ValvaVelErrorCode.ValvaVelUnknownError;
            }
            loadReqIds.ForEach((Guid loadReqId) =>
            {
                m_errorMap[loadReqId] = errData;
            });
        }

        private void ThrowExceptionForTesting()
        {
            // Debug modes let the update-required errors be raised on purpose, so the error paths
            // can be tested.
            if (ExternalResourceReferenceDebugModes.ThrowRevitNeedsUpdateException())
            {
                throw new ValvaVelInternalExceptionDCApiRequiresUpdate();
            }
            else if (ExternalResourceReferenceDebugModes.ThrowValvaVelNeedsUpdateException())
            {
                throw new ValvaVelInternalExceptionDCRequiresUpdate();
            }
        }

        internal virtual List<ItemAndRef> GetItemsAndRefs(List<ResourceRefData> loadReqIdERRs)
        {
            return null;
        }

        internal void FilterItemsToSync(List<ItemAndRef> itemsAndRefs, 
                                        out List<T> itemsToDownload,
                                        out List<T> itemsToTranslate)
        {
            itemsToDownload = null;
            itemsToTranslate = null;
            if (itemsAndRefs == null)
                return;

            itemsToDownload = new List<T>();
            itemsToTranslate = new List<T>();
            foreach (var itemAndRef in itemsAndRefs)
            {
                // Null entries and items that do not need sync are skipped.
                // DoesResourceItemNeedSync has already recorded their status.
                if (itemAndRef != null && itemAndRef.Item != null && itemAndRef.Ref != null 
                    && DoesResourceItemNeedSync(itemAndRef.Item, itemAndRef.Ref))  // if false, preemptively set the status to errored out
                {
                    // LMV-based items are translated rather than downloaded. The rest are synced
                    // as files.
                    if (m_supportedTypes[itemAndRef.Ref.ResType].ResType == ResourceType.LMVBasedResourceType)
                    {
                        itemsToTranslate.Add(itemAndRef.Item);
                    }
                    else
                    {
                        itemsToDownload.Add(itemAndRef.Item);
                    }
                }
            }
            return;
        }

        /* 
         * Update the load data with the supplied information. Includes checks if the files don't exist.
         */
        private void UpdateLoadData(IList<ExternalResourceLoadData> loadData, List<ResourceRefData> loadReqIdERRs)
        {
            // ToDictionary throws if two entries share a load request id.
            Dictionary <System.Guid, ExternalResourceLoadData> dict = loadData.ToDictionary((data) =>
            {
                return data.GetLoadRequestId();
            });
            foreach (ResourceRefData resourceRefData in loadReqIdERRs)
            {
                ExternalResourceLoadData theLoadData;
                if (dict.TryGetValue(resourceRefData.LoadReqId, out theLoadData))
                {
                    ExternalResourceLoadContent content = theLoadData.GetLoadContent();
                    content.Version = resourceRefData.ResRef.Version;
                    content.SetIsDownloaded(false);
                    ResourceItemStatus status = resourceRefData.ResStatus;
                    // Status to load content: OutOfDate stores the refreshed reference and marks
                    // Success. UpToDateButDownload only sets the downloaded flag. NotFound stores
                    // the reference and marks Failure. FailToKnow marks Failure and records an
                    // unknown error. UpToDate leaves the content unchanged apart from its version.
                    switch (status)
                    {
                        case ResourceItemStatus.OutOfDate:
                        case ResourceItemStatus.UpToDateButDownload:
                            content.SetIsDownloaded(true);
                            if (status == ResourceItemStatus.OutOfDate)
                            {
                                theLoadData.SetExternalResourceReference(resourceRefData.ResRef);
                                content.LoadStatus = ExternalResourceLoadStatus.Success;
                            }
                            break;
                        case ResourceItemStatus.NotFound:
                            theLoadData.SetExternalResourceReference(resourceRefData.ResRef);
                            content.LoadStatus = ExternalResourceLoadStatus.Failure;
                            break;
                        case ResourceItemStatus.FailToKnow:
                            content.LoadStatus = ExternalResourceLoadStatus.Failure;
                            m_errorMap[resourceRefData.LoadReqId] = new ValvaVelErrorData(
                                ValvaVelErrorCode.ValvaVelUnknownError,
                                new Dictionary<ValvaVelErrorOtherDataType, string>
                                    {{ ValvaVelErrorOtherDataType.DisplayName, resourceRefData.ResRef.InSessionPath }});
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Called right before resources are about to be batch loaded.
        /// This API is only called when SupportBatchLoad() returns true.
        /// </summary>
        /// <param name="loadData">All the data for the current load.
        /// The interface does not share ownership of the loadData. Any data saved
        /// in the interface is copied. If you find that the data is getting 
        /// corrupted, please check if you saved a reference and not a copy.
        /// Use ExternalResourceLoadData(ExternalResourceLoadData other) if making a copy 
        /// is the only option.</param>
        public void PreProcessResources(IList<ExternalResourceLoadData> loadData)
        {
            List<Tuple<ExternalResourceLoadData, string>> loadDataAndFilePaths = new List<Tuple<ExternalResourceLoadData, string>>();
            try
            {
                List<ResourceRefData> loadReqIdERRs = new List<ResourceRefData>();
                foreach (ExternalResourceLoadData data in loadData)
                { 
                    // Get the hash for each item.
                    loadReqIdERRs.Add(new ResourceRefData() {
                        LoadReqId = data.GetLoadRequestId(),
                        ResRef = data.GetExternalResourceReference(),
                        ResType = data.ExternalResourceType,
                        ResStatus = ResourceItemStatus.UpToDate });
                }
                List<ItemAndRef> itemsAndRefs = GetItemsAndRefs(loadReqIdERRs);
                // ToDictionary throws on duplicate load request ids, or when GetItemsAndRefs
                // returns null. The general catch below turns either case into Failure for every
                // item in the batch.
                var itemAndRefDict = itemsAndRefs.ToDictionary((d) =>
                        {
                            return d.Ref.LoadReqId;
                        });
                foreach (ExternalResourceLoadData data in loadData)
                {
                    ItemAndRef itemAndRef;
                    if (itemAndRefDict.TryGetValue(data.GetLoadRequestId(), out itemAndRef))
                    {
                        loadDataAndFilePaths.Add(new Tuple<ExternalResourceLoadData, string>(data, itemAndRef.Ref.FilePath));
                    }
                    else
                    {
                        // Items the server could not resolve still get an entry with an empty
                        // path. This keeps every load request id present in the batch cache that
                        // is built in finally.
                        loadDataAndFilePaths.Add(new Tuple<ExternalResourceLoadData, string>(data, string.Empty));
                    }

                }

                List<T> itemsToDownload;
                List<T> itemsToTranslate;
                // The order of these steps matters. FilterItemsToSync sets each ResStatus and
                // refreshes the versions. The downloads and translations then act only on items
                // marked for sync. UpdateLoadData reads those statuses last to fill in Revit's
                // load content.
                FilterItemsToSync(itemsAndRefs, out itemsToDownload, out itemsToTranslate);  // Set information for all items that don't need not be downloaded/translated
                DownloadItems(itemsToDownload);                   // Download only the ones which need downloading. And their versions have been set.
                ExtractLMVItems(itemsToTranslate);
                UpdateLoadData(loadData, loadReqIdERRs);        // Update loadData based on the results. What has been downloaded and what has not.
                return;
            }
            catch (ApiException e)
            {
                List<Guid> loadReqIds = loadData.Select((data) =>
                {
                    return data.GetLoadRequestId();
                }).ToList();
                StoreExceptionAsError(e, string.Empty, loadReqIds);
                (loadData as List<ExternalResourceLoadData>).ForEach((data) =>
                {
                    ExternalResourceLoadContent content = data.GetLoadContent();
                    content.LoadStatus = ExternalResourceLoadStatus.Failure;
                });
            }
            catch (ValvaVelInternalException e)
            {
                List<Guid> loadReqIds = loadData.Select((data) =>
                {
                    return data.GetLoadRequestId();
                }).ToList();
                StoreExceptionAsError(e, string.Empty, loadReqIds);
                (loadData as List<ExternalResourceLoadData>).ForEach((data) =>
                {
                    ExternalResourceLoadContent content = data.GetLoadContent();
                    content.LoadStatus = ExternalResourceLoadStatus.Failure;
                });
            }
            catch (Exception e)
            {
                List<Guid> loadReqIds = loadData.Select((data) =>
                {
                    return data.GetLoadRequestId();
                }).ToList();
                StoreExceptionAsError(e, string.Empty, loadReqIds);
                (loadData as List<ExternalResourceLoadData>).ForEach((data) =>
                {
                    ExternalResourceLoadContent content = data.GetLoadContent();
                    content.LoadStatus = ExternalResourceLoadStatus.Failure;
                });
            }
            finally
            {
                m_batchLoadData.Clear();
                loadDataAndFilePaths.ForEach((data) =>
                {
                    // The load data is copied through its copy constructor, not held by reference.
                    // Revit does not share ownership of the objects it passes into
                    // PreProcessResources.
                    m_batchLoadData[data.Item1.GetLoadRequestId()] = new Tuple<ExternalResourceLoadData, string>(new ExternalResourceLoadData(data.Item1), data.Item2);
                });
            }
        }

        private void SetFileBasedLoadContent(ExternalResourceLoadContent content, string filePath)
        {
            LinkLoadContent fileBasedContent = content as LinkLoadContent;
            if (fileBasedContent == null)
            {
                content.LoadStatus = ExternalResourceLoadStatus.Failure;
                return;
            }
            ModelPath modelPath = ModelPathUtils.ConvertUserVisiblePathToModelPath(filePath);
            fileBasedContent.SetLinkDataPath(modelPath);
        }

        /// <summary>
        /// Called by Revit when it is loading an external resource. For example, this may be called when:
        /// - A project is being opened that has links linked to this service.
        /// - A user has manually loaded a link linking to this service through the 'Manage Links' dialog.
        /// - A user chose to reload a link linking to this service through the 'Manage Links' dialog.
        /// - A user chose to load a link through the 'Load Links' dialog that has reference information 
        ///   referring to this service.
        /// - The server is asked to PreProcessResources(...).
        /// 
        /// It is up to you to resolve the information in the ExternalResourceReference into a path or key as
        /// appropriate. Once done, call the appropriate APIs on the ExternalResourceLoadContent to return the 
        /// information to the Revit and if applicable, the path and version of the resource as loaded. 
        /// </summary>
        /// <param name="loadRequestId">The unique Id for this load request.</param>
        /// <param name="resourceType">The type of the external resource. This can help the server know what kind of
        /// resource to expect.</param>
        /// <param name="resourceReference">The external resource reference to be resolved into an actual path. The in-session
        /// path is an actual path. The references information is a dictionary of arbitrary data contained entirely
        /// within the CDSK API. None of it is understood by the Connected Desktop SDK APIs.</param>
        /// <param name="loadContext">The load context provided by Revit when loading an external resource. This context can provide
        /// more information as to why and when the external resource is loaded, and if a choice is given to the user,
        /// what the original choice was.</param>
        /// <param name="content">The load content. Used to return information to Revit.</param>
        /// <remarks>AIT API sends all failures into CDSK, and so no exception needs to be caught as it would 
        /// never be delivered to the mechanism in Revit AIT. CDSK does catch them and provide the an error code
        /// in the LoadResource interface. Therefore, throwing exceptions into CDSK is a method
        /// of communicating error conditions.</remarks>
        public void LoadResource(Guid loadRequestId,
                                 ExternalResourceType resourceType,
                                 ExternalResourceReference resourceReference,
                                 ExternalResourceLoadContext loadContext,
                                 ExternalResourceLoadContent content)
        {
            try
            {
                m_currentLoadRequest = loadRequestId;
                ThrowExceptionForTesting();
                Tuple<ExternalResourceLoadData, string> data;
                if (m_batchLoadData.TryGetValue(m_currentLoadRequest, out data))
                {
                    ExternalResourceReference extRef = data.Item1.GetExternalResourceReference();
                    ExternalResourceLoadContent contentFromData = data.Item1.GetLoadContent();

                    content.Sync(contentFromData);               // Copy the data over into the new content.
                    if (m_supportedTypes[resourceType].ResType == ResourceType.FileBasedResourceType)
                    {
                        // Don't hit Desktop  Connector Service again as BIM360Drive have been set with the values in PreProcessResources.
                        string fullPath = data.Item2;
                        SetFileBasedLoadContent(content, fullPath);
                    }
                    
                    return;
                }
                else
                {
                    T resourceItem = GetItemFromExternalResourceReference(resourceReference);    // Determine hash.
                                                                                                // A null item indicates a folder or something that cannot be resolved.
                    if (resourceItem == null)
                    {
                        return;  // Folders are expected not to be resolvable.
                    }
                    GetLoadResourceFuncForResourceType(resourceType).Invoke(resourceType, content, resourceItem);   // Retrieve the full path to the provided hash
                    // SetFileBasedLoadContent or the key-based loader may already have set
                    // Failure, for example when the content is of the wrong type. In that case the
                    // version is not stamped.
                    if (content.LoadStatus == ExternalResourceLoadStatus.Failure)
                    {
                        return;
                    }
                    // This is the same version rule as UpdateVersionStringIfNecessary, applied to
                    // content loaded one item at a time.
                    if ((m_supportedTypes[resourceType].ResType == ResourceType.LMVBasedResourceType) ||
                        ExternalResourceReferenceDebugModes.UseVersionFromDesktopConnector())
                    {
                        string latestVersion = "v" + (GetItemVersion(resourceItem)).ToString();
                        if (!content.Version.Equals(latestVersion))
                        {
                            content.Version = latestVersion;
                        }
                    }
                    else
                    {
                        string lastWriteTime = GetItemLastModifiedTimeAsVersion(resourceItem);
                        if (!content.Version.Equals(lastWriteTime))
                        {
                            content.Version = lastWriteTime;
                        }
                    }
                    content.LoadStatus = ExternalResourceLoadStatus.Success;
                }
                return;
            }
            catch (ApiException e)
            {
                StoreExceptionAsError(e, resourceReference.InSessionPath, new List<Guid>() { m_currentLoadRequest });
                return;
            }
            catch (ValvaVelInternalExceptionDCApiRequiresUpdate e)
            {
                StoreExceptionAsError(e, resourceReference.InSessionPath, new List<Guid>() { m_currentLoadRequest });
                return;
            }
            catch (ValvaVelInternalExceptionDCRequiresUpdate e)
            {
                StoreExceptionAsError(e, resourceReference.InSessionPath, new List<Guid>() { m_currentLoadRequest });
                return;
            }
            catch (Exception)
            {
                m_errorMap[m_currentLoadRequest] = new ValvaVelErrorData(
                                ValvaVelErrorCode.ValvaVelUnknownError, 
                                new Dictionary<ValvaVelErrorOtherDataType, string>{
                                    { ValvaVelErrorOtherDataType.DisplayName, resourceReference.InSessionPath }
                                });
                return;
            }
            finally
            {
                if (content.LoadStatus != ExternalResourceLoadStatus.Success &&
                    content.LoadStatus != ExternalResourceLoadStatus.Uninitialized)
                {
                    content.LoadStatus = ExternalResourceLoadStatus.Failure;
                }
                m_currentLoadRequest = Guid.Empty;
            }
        }

        /// <summary>
        /// Populate browser data.
        /// </summary>
        /// <param name="browserData">The browser data.</param>
        public void SetupBrowserData(ExternalResourceBrowserData browserData)
        {
            return;
        }                   

        /// <summary>
        /// API called to verify if external resource requires update for worksharing.
        /// </summary>
        /// <param name="extRef">The external resource.</param>
        /// <returns>bool if refrence data needs update.</returns>
        public bool ResourceNeedsUpdateForWorksharing(ExternalResourceReference extRef)
        {
            if (!IsResourceWellFormed(extRef))
            {
                return false;
            }
            var reference = extRef.GetReferenceInformation();
            // If the type is FILE_ID, no need to peform updates for this reference.
            if ((reference["CDX_TYPE"]) == "CDX_FILE_ID")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// API called to provide updated external resource data for worksharing.
        /// </summary>
        /// <param name="reference">The external resource.</param>
        /// <returns>Updated external reference data for worksharing.</returns>
        public ExternalResourceReferenceUpdatedDataForWorksharing GetUpdatedResourceDataForWorksharing(ExternalResourceReference reference)
        {
            try
            {
                var reference_map = reference.GetReferenceInformation();
                // Only references by file path are converted. The conversion succeeds only when
                // the map built from that path yields a file id; otherwise the failure definition
                // is returned.
                if (reference_map["CDX_TYPE"] == "CDX_FILE_PATH")
                {
                    var generated = GetReferenceMapFromFullPath(reference_map["CDX_FILE_PATH"]);
                    if (generated["CDX_TYPE"] == "CDX_FILE_ID")
                    {
                        return new ExternalResourceReferenceUpdatedDataForWorksharing(
                            new ExternalResourceReference(reference.ServerId, generated, reference.Version, reference.InSessionPath));
                    }
                }
                return new ExternalResourceReferenceUpdatedDataForWorksharing(m_failureDefId);
            }
            catch (ApiException)
            {
                return new ExternalResourceReferenceUpdatedDataForWorksharing(m_failureDefId);
            }
        }

        /// <summary>
        /// Whether this server is able to handle a model path provided, for the specified type.
        /// </summary>
        /// <param name="modelPath">The path to determine whether this server can handle it or not.</param>
        /// <param name="resourceType">The type or references that revit is checking.</param>
        /// <param name="isForFileOpen">Called when we are checking if we can open the provided path and resourceType.
        /// You must tell revit that you cannot provide an external resource reference for this path and type in this 
        /// case.</param>
        /// <returns>Returns either true if this server supports this external resource type or false if not.  If this function returns false then 
        /// AIT/CDSK will not try to find an external resource reference for this displayPath.</returns>
        /// <remarks>
        /// This function is called as part of the load process.  Once Revit has reopened the document and is ready to start loading links
        /// it will ask for hashes for external resource references using the GetExternalResourceReference function below.   During this
        /// process Revit will invoke the GetExternalResourceReference function to get an ExternalResourceReference for any file and type
        /// this plugin indicates it supports given this function.   It is possible that this plugin can determine that it understands a file
        /// and type via this call but then later determine that it cannot resolve the path to an external resource reference in 
        /// GetExternalResourceReference (for example if the project was saved offline and loaded without links, then loading was done online
        /// with external resource loading now enabled).  In this case the revit end user will be presented with options by the reference manager
        /// to attempt to locate the resource via this comment.
        ///
        /// As a further clarification of how Revit determines that this plugin can load a given path:
        ///
        /// When opening a model with the UpdateAllReferences option selected, Revit will first use the
        /// CanHandleModelPath API to determine if one of the external resources can be resolved by this server. If the
        /// server returns true to CanHandleModelPath, the ExternalResource GetExternalResourceReference
        /// API is called to determine the version for provided model path. If the server provides a version
        /// for the referring model path, matching version as stored in the model, the external resource will
        /// be automatically reloaded.
        /// </remarks>
        public bool CanHandleModelPath(ModelPath modelPath, ExternalResourceType resourceType, bool isForFileOpen)
        {
            try
            {
                string fullPath = modelPath.GetPath();
                string fileExt = PathUtils.GetFileExtension(fullPath);
                // When the path is being opened as a file, the extension check is skipped and only
                // workspace membership decides.
                if (!isForFileOpen && !SupportsFileExtensionForResourceType(resourceType, fileExt))
                {
                    return false;
                }
                return IsPathInWorkspace(fullPath);
            }
            catch (ApiException)
            {
                return false;
            }
        }

        /// <summary>
        /// Translates a model path to an <see cref="ExternalResourceReference"/>.
        /// </summary>
        /// <param name="modelPath">A model path containing an external resource path recognized by this server.</param>
        /// <param name="resourceType">The type or references that revit is checking.</param>
        /// <returns>Resource reference if one could be determined.</returns>
        /// <remarks>
        /// This API will only be called if CanHandleModelPath() returns true for the given model path and external resource type.
        /// This function performs a version check to determine whether the model path provides the desired version information,
        /// including but not limited to hashing, and whether the referring model references the same version. 
        /// If the version matches, this method is used to obtain the external resource by RevitServerToolApp::InternalOpenDocument(). 
        /// If the version does not match, this method is not called by RevitServerToolApp::InternalOpenDocument().
        /// For example, if databaseServer database (particular AIT server) determined able to handle certain "mymodel.rvt" model path
        /// based on CanHandleModelPath() returning true, and the referring model also references the same version of "mymodel.rvt", 
        /// this method would be called from InternalOpenDocument() to obtain the external resource reference of "mymodel.rvt".
        /// It is also important to note that not all the external resource reference information from the referring model accounting than
        /// provided in the GetExternalResourceReferences() can be persisted in a ModelPath. Therefore, this function may only provide 
        /// a subset of the referring model's external resource reference.
        /// If the external resource server is able to store more external resource provenence information in a ModelPath
        /// using CanHandleModelPath()/GetExternalResourceReferenceFromModelPath(), then include this in StoreModelPath in order to provide 
        /// the improved accuracy that should be provided by GetExternalResourceReferenceFromModelPath() over FindModel().
        /// When opening a model without the UpdateAllReferences option selected (which does not Reload the refrences), Revit first
        /// calls this GetExternalResourceReferenceFromModelPath API to determine the version the provided link is currently at. If the version
        /// is not the latest, or no version is provided, Revit will open the model without updating the link. The user will then
        /// have the option to manually update the link through the 'Manage Links' dialog if they choose.  
        /// </remarks>
        public ExternalResourceReference GetExternalResourceReferenceFromModelPath(ModelPath modelPath, ExternalResourceType resourceType)
        {
            try
            {
                if (!CanHandleModelPath(modelPath, resourceType, false))
                {
                    return null;
                }
                T item = GetItemFromFullPath(modelPath.GetPath());
                if (IsNullItem(item))
                {
                    return null;
                }

                // Got it. It isn't there if the server cannot handle the path, so
                // the following is performed. If there is no there, then it's not there.
                string version = GetItemLastModifiedTimeAsVersion(item);
                UpdateVersionStringIfNecessary(resourceType, item, ref version);
                return IsNullItem(item) ? null : new ExternalResourceReference(GetServerId(), 
                                                          GetReferenceMapFromFullPath(modelPath.GetPath()),
                                                          version, 
                                                          GetInSessionPathFromItem(item));
            }
            catch (ApiException)
            {
                throw;
            }
        }
        
        /// <summary>
        /// If user chooses to load according to the model path inside a model, this API will provide a best guess of
        /// an external resource reference. The function is only called to load external resources, but the user 
        /// chose the option to 'Do not update references that do not have a valid In-session Path'.  In this case, the states of the links are 
        /// displayed relative to the link path mapped to &lt;local server&gt;. However instead of getting a full path back, the server name
        /// is also provided. 
        /// </summary>
        /// <param name="journalPath">the raw link path with server name but without extension name</param>
        /// <returns>the full path to this special reference</returns>
        public virtual string GetFullPathFromJournalPath(string journalPath)
        {
            return String.Empty;
        }
        /*
         * This function doesn't work alone. Has to be in conjunction with IsDriveName. Shouldn't be called
         * when GetItemFromFullPath is available.
         */
        internal virtual String GetFullPathByRelativePath(Guid dsiGuid, string relativePath)
        {
            return String.Empty;
        }

        /// <summary>
        /// This is used to indicate that this server should not be visible in the UI 
        /// during link loading.
        /// </summary>
        public bool IsHiddenInUI()
        {
            return true;
        }

        /// <summary>
        /// Returns if an External Resource is possibly well formed, such that the data could be used to
        /// reference an external resource on this server.
        /// (does not check whether the external resource actually exists).
        /// </summary>
        public virtual bool IsResourceWellFormed(ExternalResourceReference extRef)
        {
            return false;
        }

        internal virtual String GetSavedPath(T resourceItem)
        {
            return string.Empty;
        }

        internal virtual List<String> GetSavedPaths(List<T> resourceItems)
        {
            return null;
        }
        #endregion

        #region --- IExternalResource ---

        /// <summary>
        /// Returns the location of icon file for this server. The icon size must be 16 by 16 pixels.
        /// A 32 by 32 pixels icon is recommended if one will be available in future use.
        /// </summary>
        public String GetIconPath()
        {
            string pathString = Path.GetDirectoryName(GetType().Assembly.Location);
            return Path.Combine(pathString, "ConnectedDesktopServer.ico");
        }

        /// <summary>
        /// An ID for this server. The ID will be persisted with the saved model file.
        /// </summary>
        public Guid GetServerId()
        {
            // This id is saved in model files, so changing it would orphan existing references.
            return new Guid("BADDC547-D952-4D29-AE01-16E71E75AA63");
        }

        /// <summary>
        /// Returns the ID of the service to which the External Resource Server belongs. 
        /// </summary>
        public ExternalServiceId GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.ExternalResourceService;
        }

        /// <summary>
        /// The descriptive name of this server.
        /// </summary>
        public string GetName()
        {
            return ServerName;
        }

        /// <summary>
        /// The name of this server, short enough to display in a tree.
        /// </summary>
        public string GetShortName()
        {
            return ServerName;
        }

        /// <summary>
        /// A vendor ID. Must not be empty or null. 
        /// </summary>
        public string GetVendorId()
        {
            return "ADSK";
        }

        /// <summary>
        /// A simple description of this server. 
        /// Revit end users will see this message in the Link Management UI.
        /// </summary>
        public string GetDescription()
        {
            return "An ExternalResourceServer providing DWGs and other file types from BIM 360.";
        }

        /// <summary>
        /// A static web address may be provided for additional server information.
        /// </summary>
        /// <returns></returns>
        public string GetInformationLink()
        {
            return "http://www.vendor.example";
        }

        /// <summary>
        /// API used for determining if two ExternalResourceRefrences are equal.
        /// i.e., version and in-session-path do not matter on comparison.
        /// </summary>
        public bool AreSameResources(IDictionary<String, String> referenceInformation1, IDictionary<String, String> referenceInformation2)
        {
            // Two maps are equal only when they have the same key count and identical values for
            // every key. Version and in-session path are not part of these maps.
            bool retIsTheSame = true;
            if (referenceInformation1.Count != referenceInformation2.Count)
            {
                retIsTheSame = false;
            }
            else
            {
                foreach (string key in referenceInformation1.Keys)
                {
                    if (!referenceInformation2.ContainsKey(key)
                        || referenceInformation1[key] != referenceInformation2[key])
                    {
                        retIsTheSame = false;
                        break;
                    }
                }
            }
            return retIsTheSame;
        }

        public virtual string GetCacheRoot()
        {
            return String.Empty;
        }

        /// <summary>
        /// Check if it's a name of a drive this server manages.
        /// </summary>
        /// <param name="rootName">The name to be checked</param>
        /// <returns></returns>
        public bool RootBelongsToServer(string rootName)
        {
            return IsValidDriveName(rootName);
        }
        #endregion

        protected internal virtual bool IsValidDriveName(string driveName)
        {
            return false;
        }
        
        /// <summary>
        /// Certain external server can have type specific operations through this framework and handle them in the server without adding more APIs,
        /// which could have major impact --- the release shipped DLLs!
        /// Those supported type specific server operations are registered in this function.
        /// </summary>
        public virtual void GetTypeSpecificServerOperations(ExternalResourceServerExtensions extensions)
        {
            RevitLinkOperations revitLinkOperations = extensions.GetRevitLinkOperations();
            revitLinkOperations.SetGetLocalPathForOpenCallback(new ConnectedDesktopDBLinkPathForOpen(this));
            revitLinkOperations.SetOnLocalLinkSharedCoordinatesSavedCallback(new ConnectedDesktopDBSharedCoordinatesSaved());

            CADLinkOperations cadLinkOperations = extensions.GetCADLinkOperations();
            cadLinkOperations.SetOnLocalLinkSharedCoordinatesSavedCallback(new ConnectedDesktopDBSharedCoordinatesSaved());
        }
        
    /// <summary>
    /// Internal class that returns the path to open the Revit files for.
    /// </summary>
    public class ConnectedDesktopDBLinkPathForOpen : IGetLocalPathForOpenCallback
    {
        private ValvaVelServerBase<T, S> m_server;

        public ConnectedDesktopDBLinkPathForOpen(ValvaVelServerBase<T, S> server)
        {
            m_server = server;
        }

        public String GetLocalPathForOpen(ExternalResourceReference desiredReference)
        {
            // A null item goes straight to BuildFullServerPath, which uses GetSavedPath on it.
            T resourceItem = m_server.GetItemFromExternalResourceReference(desiredReference);
            return m_server.BuildFullServerPath(resourceItem);
        }
    }

    public class ConnectedDesktopDBSharedCoordinatesSaved : IOnLocalLinkSharedCoordinatesSavedCallback
    {
        public void OnLocalLinkSharedCoordinatesSaved(ExternalResourceReference changedReference)
        {
        }
    }

    internal class ItemAndRef
    {
        internal T Item { get; set; }
        internal ResourceRefData Ref { get; set; }
    }
    }
}
