/*
 * Builds or updates a structured-storage file from a model data folder. Both public methods ask
 * ModelDataVersionManager for the latest data files, open the root storage, and work out the last
 * non-element stream type the format version supports. They then call constructRvtFile, which
 * imports the non-element streams into their sub-storages, then the element, element-index and
 * steel-increment streams by numeric id, and commits. After the storage closes, the BasicFileInfo
 * stream is rewritten with model identities and worksharing state. Generation starts from a fresh
 * file, while an update merges into the existing file and can remove element and index streams.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.Helper.VersionManager;
using Autodesk.Revit.RS.Common.ClientServer.Helper.OleFile;
using Autodesk.Revit.RS.Common.ClientServer.Helper.Exceptions;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.ModelStorage
{
    public class RvtFile
    {
        /// <summary>
        /// Generate a rvt file in the specified path with a model data folder
        /// </summary>
        /// <param name="strModelDataPath"></param>
        /// <param name="dataFormatVersion"></param>
        /// <param name="strRvtFilePath"></param>
        /// <param name="thisModelId">The content of BasicFileInfo stream will either be overwritten with thisModelId</param>
        /// <param name="centralModelId">The content of BasicFileInfo stream will either be overwritten with centralModelId</param>
        public static void GenerateRvtFile(string strModelDataPath, DataFormatVersion dataFormatVersion, string strRvtFilePath, ModelIdentity thisModelId, ModelIdentity centralModelId, bool resetOpenWorksetDefault = false)
        {
            // Only the target path is checked here; the model data path goes straight to the
            // version manager.
            Autodesk.Extensions.Check.IsNotNullOrWhitespace(strRvtFilePath, "strRvtFilePath");

            // Any existing file is deleted first, because in non-merge mode constructRvtFile
            // creates every sub-storage instead of opening it.
            if (File.Exists(strRvtFilePath))
            {
                File.Delete(strRvtFilePath);
            }

            using (IModelDataVersionManager modelDataVersionManager = new ModelDataVersionManager(strModelDataPath, dataFormatVersion))
            {
                //Get latest model data version files
                IDictionary<string, string> dataFiles = new Dictionary<string, string>();
                IDictionary<int, string> elemDataFiles = new Dictionary<int, string>();
                IDictionary<int, string> elemIndexesDataFiles = new Dictionary<int, string>();
                IDictionary<int, string> steelIncrementDataFiles = new Dictionary<int, string>();

                // If no latest version can be resolved the method returns without error, and
                // because the old file was already deleted nothing is left at the target path.
                if (!modelDataVersionManager.GetLatestStreamFiles(dataFiles, elemDataFiles, steelIncrementDataFiles, elemIndexesDataFiles))
                {
                    return;
                }

                using (OleRootStorage rootStorage = new OleRootStorage())
                {
                    // A false result from Create is turned into an IOException that names the
                    // path.
                    if (!rootStorage.Create(strRvtFilePath))
                    {
                        throw new IOException("Cannot create " + strRvtFilePath);
                    }

                    // This value caps the stream-type loop in constructRvtFile, so older format
                    // versions get fewer non-element streams.
                    ModelDataStreamType lastDataStreamType = getLastModelDataStreamType(dataFormatVersion);

                    constructRvtFile(rootStorage, lastDataStreamType, dataFiles, elemDataFiles, steelIncrementDataFiles, elemIndexesDataFiles, null, null, false);
                }

                // Called after the root storage's using block, so the file is committed and closed
                // before BasicFileInfo reopens it.
                updateLatestBasicFileInfoProperties(strRvtFilePath, dataFormatVersion, thisModelId, centralModelId, resetOpenWorksetDefault);
            }
        }

        public static void UpdateRvtFile(string strModelDataPath, DataFormatVersion dataFormatVersion, string strRvtFilePath, IEnumerable<string> deletedElemStreamNames, IEnumerable<string> deletedElemIndexesStreamNames)
        {
            Autodesk.Extensions.Check.IsNotNullOrWhitespace(strRvtFilePath, "strRvtFilePath");
            // Unlike generation, an update needs the file to exist, because it merges into the
            // file's existing storages.
            if (!File.Exists(strRvtFilePath))
            {
                throw new FileNotFoundException("UpdateRvtFileWithModelDataFolder expected file existence.", strRvtFilePath);
            }

            // The identities are read before importing, because the import replaces the
            // BasicFileInfo stream with the data folder's copy; they are written back afterwards
            // so the file keeps its own identity.
            BasicFileInfo info = readBasicFileInfo(strRvtFilePath, dataFormatVersion);

            using (IModelDataVersionManager modelDataVersionManager = new ModelDataVersionManager(strModelDataPath, dataFormatVersion))
            {
                //Get latest model data version files
                IDictionary<string, string> dataFiles = new Dictionary<string, string>();
                IDictionary<int, string> elemDataFiles = new Dictionary<int, string>();
                IDictionary<int, string> steelIncrementDataFiles = new Dictionary<int, string>();
                IDictionary<int, string> elemIndexesDataFiles = new Dictionary<int, string>();

                if (!modelDataVersionManager.GetLatestStreamFiles(dataFiles, elemDataFiles, steelIncrementDataFiles, elemIndexesDataFiles))
                {
                    return;
                }

                using (OleRootStorage rootStorage = new OleRootStorage())
                {
                    // Exclusive read-write access, so no other opener can share the file during
                    // the merge.
                    StorageMode storageMode = StorageMode.ReadWrite | StorageMode.ShareExclusive;
                    if (!rootStorage.Open(strRvtFilePath, Convert.ToInt32(storageMode)))
                    {
                        throw new IOException("Cannot open " + strRvtFilePath);
                    }
     
                    // The same format-version cap as in generation, so both paths import the same
                    // set of non-element streams.
                    ModelDataStreamType lastDataStreamType = getLastModelDataStreamType(dataFormatVersion);

                    constructRvtFile(rootStorage, lastDataStreamType, dataFiles, elemDataFiles, steelIncrementDataFiles, elemIndexesDataFiles, deletedElemStreamNames, deletedElemIndexesStreamNames, true);
                }

                //Update BasicFileInfo stream with latest retrieved model identity.
                if (info.Version >= BasicFileInfo.BasicFileInfoVersion.Version_10)
                {
                    var basicFileInfoAtModelIdentity = info as BasicFileInfoAtModelIdentity;
                    if (basicFileInfoAtModelIdentity != null)
                    {
                        // resetOpenWorksetDefault is passed as false, so an update keeps whatever
                        // OpenWorksetDefault the imported stream carries.
                        updateLatestBasicFileInfoProperties(strRvtFilePath, dataFormatVersion, basicFileInfoAtModelIdentity.Identity, basicFileInfoAtModelIdentity.CentralIdentity, false);
                    }
                }
            }
        }

        /// <summary>
        /// Update the basic file info of the created rvt file, thisGuid and centralGuid.
        /// The highest version of BasicFileInfo in the rvt file are updated. 
        /// BasicFileInfo is an exceptional case because it is the only case for a non element stream entry.
        /// The higher versions of non-element stream entries are not copied to the created rvt file. 
        /// Only the newest version are copied. e.g. the latest entry of Global has DocumentIncrement table.
        ///  The copied version doesn't contain such stream.
        /// </summary>
        /// <param name="strRvtFilePath"></param>
        private static void updateLatestBasicFileInfoProperties(string strRvtFilePath, DataFormatVersion dataFormatVersion, ModelIdentity thisModelId, ModelIdentity centralModelId, bool resetOpenWorksetDefault)
        {
            try
            {
                // Reads the BasicFileInfo now in the file, which is the copy just imported. A null
                // result, a version below Version_10, or an object of another type leaves the
                // stream untouched.
                BasicFileInfo fileInfo = BasicFileInfo.ReadFromRVTFile(dataFormatVersion, strRvtFilePath);

                if (fileInfo != null)
                {
                    if (fileInfo.Version >= BasicFileInfo.BasicFileInfoVersion.Version_10)
                    {
                        var basicFileInfoAtModelIdentity = fileInfo as BasicFileInfoAtModelIdentity;

                        if (basicFileInfoAtModelIdentity != null)
                        {
                            //The model data created on the client may not reflect current model at the data base.
                            basicFileInfoAtModelIdentity.Identity = thisModelId;
                            // Both identities are set before WorksharingState is worked out with
                            // ==. For example, the same identity for both gives NOT_ENABLED, and
                            // different identities give LOCALLY_EDITED.
                            basicFileInfoAtModelIdentity.CentralIdentity = centralModelId;

                            //Always update the worksharing state
                            basicFileInfoAtModelIdentity.WorksharingState = thisModelId == centralModelId ? WorksharingState.NOT_ENABLED : WorksharingState.LOCALLY_EDITED;

                            //Reset OpenWorksetDefault if the creation is done for new detached central file.
                            if (resetOpenWorksetDefault)
                                basicFileInfoAtModelIdentity.OpenWorksetDefault = BasicFileInfo.sWorksetConfigType_Custom;

                            // The changed object is written back to the same file with the same
                            // format version.
                            BasicFileInfo.WriteToRVTFile(strRvtFilePath, dataFormatVersion, basicFileInfoAtModelIdentity);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static BasicFileInfo readBasicFileInfo(string strRvtFilePath, DataFormatVersion dataFormatVersion)
        {
            try
            {
                BasicFileInfo fileInfo = BasicFileInfo.ReadFromRVTFile(dataFormatVersion, strRvtFilePath);
                return fileInfo;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static ModelDataStreamType getLastModelDataStreamType(DataFormatVersion dataFormatVersion)
        {
            // mdstLinkData is the starting value and is also used for any format version not
            // listed. Each case names the last stream type that version holds, and
            // constructRvtFile includes that type in its loop.
            ModelDataStreamType lastDataStreamType = ModelDataStreamType.mdstLinkData;
            switch (dataFormatVersion)
            {
                case DataFormatVersion.First:
                    lastDataStreamType = ModelDataStreamType.mdstBasicFileInfo;
                    break;
                case DataFormatVersion.HaveContentDocumentsStream:
                    // One enum step below mdstTransmissionData, so this version stops just before
                    // the transmission data stream.
                    lastDataStreamType = ModelDataStreamType.mdstTransmissionData - 1;
                    break;
                case DataFormatVersion.HaveTransmissionDataStream:
                    lastDataStreamType = ModelDataStreamType.mdstTransmissionData;
                    break;
                case DataFormatVersion.HaveProjectInformationStream:
                    lastDataStreamType = ModelDataStreamType.mdstProjectInformation;
                    break;
                case DataFormatVersion.HaveLinkDataStream:
                    lastDataStreamType = ModelDataStreamType.mdstLinkData;
                    break;
                default:
                    // Any other new version, just return the latest data stream type
                    lastDataStreamType = ModelDataStreamType.mdstLinkData;
                    break;

            }
            return lastDataStreamType;
        }

        private static void constructRvtFile(OleRootStorage rvtFile, ModelDataStreamType lastDataStreamType, IDictionary<string, string> nonElemDataFiles, IDictionary<int, string> elemDataFiles, IDictionary<int, string> steelIncrementDataFiles, IDictionary<int, string> elemIndexesDataFiles, IEnumerable<string> deletedElemStreamNames, IEnumerable<string> deletedElemIndexesStreamNames, bool useMerge)
        {
            try
            {
                // Caches opened or created sub-storages by name, so the six stream types stored
                // under "Global" open or create it only once.
                IDictionary<string, OleStorage> createdSubStorages = new Dictionary<string, OleStorage>();
                // Create other data streams and their corresponding storage
                for (ModelDataStreamType curDataStreamType = ModelDataStreamType.mdstGlobalData; curDataStreamType <= lastDataStreamType; curDataStreamType = curDataStreamType + 1)
                {
                    // mdstLinkData is skipped even when it is in range, so no LinkData stream is
                    // imported. Skipping it also avoids SubStorage, which has no case for it and
                    // would throw.
                    if (curDataStreamType != ModelDataStreamType.mdstLinkData)
                    {
                        // Create an internal ModeDataStreamIdentifier
                        ModelDataStreamIdentifier curDataStreamId = new ModelDataStreamIdentifier(curDataStreamType);
                        // Create storage                
                        string subStorageName = curDataStreamId.SubStorage;
                        OleStorage subStorage;
                        // A null or empty sub-storage name puts the stream directly in the root
                        // storage.
                        if (string.IsNullOrEmpty(subStorageName))
                        {
                            subStorage = rvtFile;
                        }
                        else
                        {
                            if (createdSubStorages.ContainsKey(subStorageName))
                            {
                                subStorage = createdSubStorages[subStorageName];
                            }
                            else
                            {
                                // When merging, an existing sub-storage is reused so its other
                                // streams are kept, and it is only created when opening returns
                                // null.
                                if (useMerge)
                                {
                                    subStorage = rvtFile.OpenSubStorage(subStorageName, StorageMode.ReadWrite | StorageMode.ShareExclusive);
                                    if (subStorage == null)
                                    {
                                        subStorage = rvtFile.CreateSubStorage(subStorageName);
                                    }
                                }
                                else
                                {
                                    subStorage = rvtFile.CreateSubStorage(subStorageName);
                                }

                                if (subStorage != null)
                                {
                                    createdSubStorages.Add(subStorageName, subStorage);
                                }
                                else
                                {
                                    throw new Exception(string.Format("Failed to create or open storage '{0}", subStorageName));
                                }
                            }
                        }
                        // Create stream and import its data file

                        string key = curDataStreamId.DataName;
                        // A missing dictionary key and a missing file on disk are treated alike.
                        // Only the preview may be absent; any other missing stream aborts the
                        // whole build through the outer catch.
                        if (!nonElemDataFiles.ContainsKey(key) || !File.Exists(nonElemDataFiles[key]))
                        {
                            // preview is optional, it will not be sent and exist when no preview
                            if (curDataStreamType != ModelDataStreamType.mdstPreview)
                            {
                                throw new FileNotFoundException("Not found data file.", key);
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // Imports the file as a stream named by StreamName. For example,
                        // mdstHistoryTable goes in as "History" under "Global".
                        subStorage.ImportStream(curDataStreamId.StreamName, nonElemDataFiles[key]);
                    }
                }

                // Now generate the element streams
                ModelDataStreamIdentifier elemDataStreamId = new ModelDataStreamIdentifier(ModelDataStreamType.mdstElementStream);

                OleStorage elemStorage;
                // The same open-or-create rule as for the non-element sub-storages, applied to the
                // "Partitions" storage.
                if (useMerge)
                {
                    // When updating, open the existing storage or create it if missing.
                    elemStorage = rvtFile.OpenSubStorage(elemDataStreamId.SubStorage, StorageMode.ReadWrite | StorageMode.ShareExclusive);
                    if (elemStorage == null)
                    {
                        elemStorage = rvtFile.CreateSubStorage(elemDataStreamId.SubStorage);
                    }
                }
                else
                {
                    elemStorage = rvtFile.CreateSubStorage(elemDataStreamId.SubStorage);
                }

                if (elemStorage == null)
                {
                    throw new Exception(string.Format("Failed to create or open elemStorage '{0}", elemDataStreamId.SubStorage));
                }

                // Each element stream is named by its integer id in decimal text, so id 3 becomes
                // stream "3". An empty dictionary still leaves the "Partitions" storage in place.
                foreach (int id in elemDataFiles.Keys)
                {
                    elemStorage.ImportStream(id.ToString(), elemDataFiles[id]);
                }

                // Now generate the element indexes stream
                ModelDataStreamIdentifier elemIndexesDataStreamId = new ModelDataStreamIdentifier(ModelDataStreamType.mdstElementIndexesStream);

                OleStorage elemIndexesStorage;

                // The element-index streams follow the same open-or-create rule and the same id
                // naming, under "Indexes".
                if (useMerge)
                {
                    // When updating, open the existing storage or create it if missing.
                    elemIndexesStorage = rvtFile.OpenSubStorage(elemIndexesDataStreamId.SubStorage, StorageMode.ReadWrite | StorageMode.ShareExclusive);
                    if (elemIndexesStorage == null)
                    {
                        elemIndexesStorage = rvtFile.CreateSubStorage(elemIndexesDataStreamId.SubStorage);
                    }
                }
                else
                {
                    elemIndexesStorage = rvtFile.CreateSubStorage(elemIndexesDataStreamId.SubStorage);
                }

                if (elemIndexesStorage == null)
                {
                    throw new Exception(string.Format("Failed to create or open elemIndexesStorage '{0}", elemIndexesDataStreamId.SubStorage));
                }

                foreach (int id in elemIndexesDataFiles.Keys)
                {
                    elemIndexesStorage.ImportStream(id.ToString(), elemIndexesDataFiles[id]);
                }

                // Now generate the steel increment stream
                ModelDataStreamIdentifier steelIncrementDataStreamId = new ModelDataStreamIdentifier(ModelDataStreamType.mdstSteelIncrementStream);

                OleStorage steelIncrementStorage;
                // The steel-increment streams follow the same rule and the same id naming, under
                // "SteelModelIncrements".
                if (useMerge)
                {
                    // When updating, open the existing storage or create it if missing.
                    steelIncrementStorage = rvtFile.OpenSubStorage(steelIncrementDataStreamId.SubStorage, StorageMode.ReadWrite | StorageMode.ShareExclusive);
                    if (steelIncrementStorage == null)
                    {
                        steelIncrementStorage = rvtFile.CreateSubStorage(steelIncrementDataStreamId.SubStorage);
                    }
                }
                else
                {
                    steelIncrementStorage = rvtFile.CreateSubStorage(steelIncrementDataStreamId.SubStorage);
                }

                if (steelIncrementStorage == null)
                {
                    throw new Exception(string.Format("Failed to create or open steel increment storage '{0}", steelIncrementDataStreamId.SubStorage));
                }

                foreach (int id in steelIncrementDataFiles.Keys)
                {
                    steelIncrementStorage.ImportStream(id.ToString(), steelIncrementDataFiles[id]);
                }

                // Deletions only run when merging and only after every import, so a name that is
                // both imported and listed for deletion ends up removed.
                if (useMerge)
                {
                    if (deletedElemStreamNames != null)
                    {
                        foreach (string strWsName in deletedElemStreamNames)
                        {
                            // Sometimes the stream may not exist, just ignore this situation
                            try
                            {
                                elemStorage.RemoveStream(strWsName);
                            }
                            catch (OleCOMException e)
                            {
                                // Only this single error code is swallowed. Any other
                                // OleCOMException, and any other exception type, propagates to the
                                // outer catch and its cleanup.
                                if (e.ErrorCode != -2147287038)
                                {
                                    // Not stream file not found error, then just throw the exception
                                    throw;
                                }
                            }
                        }
                    }

                    // Index streams are removed from "Indexes" under the same rule.
                    // Steel-increment streams have no deletion list, so a merge only adds or
                    // replaces them.
                    if (deletedElemIndexesStreamNames != null)
                    {
                        foreach (string strWsName in deletedElemIndexesStreamNames)
                        {
                            // Sometimes the stream may not exist, just ignore this situation
                            try
                            {
                                elemIndexesStorage.RemoveStream(strWsName);
                            }
                            catch (OleCOMException e)
                            {
                                if (e.ErrorCode != -2147287038)
                                {
                                    // Not stream file not found error, then just throw the exception
                                    throw;
                                }
                            }
                        }
                    }
                }
                // Finally close and commit changes
                rvtFile.Close(true);
            }
            catch (Exception)
            {
                // On any failure the storage is closed without committing and the file is deleted,
                // except in merge mode where the file existed beforehand. Delete errors are
                // swallowed so the original exception is rethrown.
                string rFileName = rvtFile.StoragePath;
                // The storage is closed without committing before the delete, so the file is no
                // longer held open. In merge mode the existing file is left in place.
                rvtFile.Close(false);
                try
                {
                    if (!useMerge)
                        File.Delete(rFileName);
                }
                catch (Exception)
                {
                }
                // A bare throw rethrows the original exception with its stack trace, after any
                // error from the delete has been swallowed.
                throw;
            }
        }
    }
}
