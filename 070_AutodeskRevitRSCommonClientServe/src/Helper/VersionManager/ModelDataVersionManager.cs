using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.Helper.ModelStorage;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.VersionManager
{
    /// <summary>
    /// The upgrade strategy to changing the model data. It will copy global data stream for backup and
    /// generate a new increased version file for each changed stream.
    /// </summary>
    public class ModelDataVersionManager : IModelDataVersionManager, IDisposable
    {
        private readonly string mModelStoragePath;
        private readonly string mModelDataPath;
        private readonly DataFormatVersion mDataFormatVersion;
        bool mIsInitialized = false;
        IDictionary<string, NonElemStreamVersionAndFileNamePair> mNonElementStreamLatestVersionDict;
        ICollection<string> mNonElementStreamFileNamesToDelete;
        IDictionary<int, ElemStreamElementCountAndFileNamePair> mElementStreamLatestVersionDict;
        ICollection<string> mElementStreamFileNamesToDelete;
        IDictionary<int, ElemStreamElementCountAndFileNamePair> mSteelIncrementStreamLatestVersionDict;
        ICollection<string> mSteelIncrementStreamFileNamesToDelete;
        IDictionary<int, ElemStreamElementCountAndFileNamePair> mElementIndexesStreamLatestVersionDict;
        ICollection<string> mElementIndexesStreamFileNamesToDelete;

        private int mLatestElementStreamNum = -1;
        private ModelDataStreamType mLastModelDataStreamType = ModelDataStreamType.mdstLinkData;
        public ModelDataStreamType LastModelDataStreamType
        {
            get
            {
                return mLastModelDataStreamType;
            }
        }
        //----------------------------------------------
        #region Constructors-and-Destructor
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="strModelStoragePath">Model storage (root) directory</param>
        public ModelDataVersionManager(string strModelStoragePath)
        {
            mModelStoragePath = strModelStoragePath;
        }

        public ModelDataVersionManager(string modelDataPath, DataFormatVersion formatVersion)
        {
            mModelDataPath = modelDataPath;
            mDataFormatVersion = formatVersion;
            mIsInitialized = false;
        }//end of C'tor

        #endregion Constructors-and-Destructor
        //----------------------------------------------
        #region public interfaces

        /// <summary>
        /// Initializes all fields that are necessary for temporary folder contents management up to stage of 
        /// trying to find all streams information files available in folder
        /// </summary>
        /// <returns>false if something goes wrong at this stage,
        ///          true otherwise</returns>
        public bool Initialize(bool checkSanity)
        {
            mIsInitialized = false;
            if (string.IsNullOrEmpty(mModelDataPath))
            {
                // The path must be set before scanning. The constructor that takes only a storage
                // root leaves this null, so Initialize always throws on such an instance.
                throw new NotSupportedException("mModelDataPath should be empty or null");
            }
            // The data format decides which stream type is the last one expected. Both the scan
            // below and CheckSanityForNonElementStreams walk the enum from mdstGlobalData up to
            // this value, so older formats neither look for nor require streams added later.
            switch (mDataFormatVersion)
            {
                case DataFormatVersion.First:
                    //here update mLastModelDataStreamType to support updating previous data format geometry to latest format
                    mLastModelDataStreamType = ModelDataStreamType.mdstBasicFileInfo;
                    break;
                case DataFormatVersion.HaveContentDocumentsStream:
                    // the content-documents format ends with the stream just before transmission data
                    mLastModelDataStreamType = ModelDataStreamType.mdstTransmissionData - 1;
                    break;
                case DataFormatVersion.HaveTransmissionDataStream:
                    mLastModelDataStreamType = ModelDataStreamType.mdstTransmissionData;
                    break;
                case DataFormatVersion.HaveProjectInformationStream:
                    mLastModelDataStreamType = ModelDataStreamType.mdstProjectInformation;
                    break;
                case DataFormatVersion.HaveLinkDataStream:
                    mLastModelDataStreamType = ModelDataStreamType.mdstLinkData;
                    break;
                // Unknown or newer formats are treated like the newest known layout, which ends at
                // mdstLinkData.
                default:
                    mLastModelDataStreamType = ModelDataStreamType.mdstLinkData;
                    break;
            }
            if (string.IsNullOrEmpty(mModelDataPath) || !Directory.Exists(mModelDataPath))
                throw new DirectoryNotFoundException("Not found " + mModelDataPath);

            //
            // Initialize
            //
            //dictionary for storing the latest version info:
            // Key = stream name = name of the current stream to be dumped without version number and file extension 
            //     e.g. "globaldata", "elementdata"
            // Value = <latest version number> pair, version number of latest stream
            mNonElementStreamLatestVersionDict = new Dictionary<string, NonElemStreamVersionAndFileNamePair>();
            mNonElementStreamFileNamesToDelete = new List<string>();
            //dictionary for storing the element count of latest element streams
            // Key = element stream num (matched with current stream total number)
            //     for element streams (if you depkt 5 streams, key will be 0-4 in any order), starts from 0
            // Value = <element count of each stream>
            mElementStreamLatestVersionDict = new Dictionary<int, ElemStreamElementCountAndFileNamePair>();
            mElementStreamFileNamesToDelete = new List<string>();

            mSteelIncrementStreamLatestVersionDict = new Dictionary<int, ElemStreamElementCountAndFileNamePair>();
            mSteelIncrementStreamFileNamesToDelete = new List<string>();

            // Key = element index stream num (matched with current element stream total number)
            // Value = <element count of each stream>
            mElementIndexesStreamLatestVersionDict = new Dictionary<int, ElemStreamElementCountAndFileNamePair>();
            mElementIndexesStreamFileNamesToDelete = new List<string>();

            // -1 means no element stream has been seen. GetLatestStreamFiles compares stream
            // numbers against this value, and no real stream number equals -1.
            mLatestElementStreamNum = -1;

            //
            // SECTION: determine the latest version of non-relement streams
            //
            ModelDataStreamType nextStreamIdentifier = ModelDataStreamType.mdstGlobalData;
            // This relies on the enum values being contiguous and ordered. Incrementing the
            // identifier visits every stream type between mdstGlobalData and the last expected
            // type.
            while ((int)nextStreamIdentifier <= (int)mLastModelDataStreamType)
            {
                // Link data has no versioned .dat file of its own in this scheme, so it is skipped
                // here and again in the sanity check.
                if (nextStreamIdentifier == ModelDataStreamType.mdstLinkData)
                {
                    nextStreamIdentifier++;
                    continue;
                }
                ModelDataStreamIdentifier curModelDataStreamIdentifier = new ModelDataStreamIdentifier(nextStreamIdentifier);
                //get temporary stream filename prefix for current stream
                string strCurrentStreamDataName = curModelDataStreamIdentifier.DataName;

                // The pattern matches names such as "globaldata.1.dat" and "globaldata.1.2.dat".
                // DetermineNonElementStream sorts out which one is the latest and which go to the
                // delete list.
                string strFilePrefix = strCurrentStreamDataName + ".*.dat";

                foreach (string strFilepathIter in Directory.GetFiles(mModelDataPath, strFilePrefix))
                {
                    // This guards against the file system's loose wildcard matching on extensions,
                    // for example a ".data" file matching "*.dat". Only an exact ".dat" extension,
                    // in any case, is used.
                    if (Path.GetExtension(strFilepathIter).ToLowerInvariant() != ".dat")
                        continue;
                    string strFilename = Path.GetFileName(strFilepathIter);
                    DetermineNonElementStream(strCurrentStreamDataName, strFilename);
                }
                nextStreamIdentifier++;
            }

            //
            // SECTION: determine the latest version of element streams
            //
            //regexp construction: 13333_459.rws +?
            // 13333 = element number
            // 459 = entries in stream
            string strElementFilePrefix = "*.rws";
            // Element streams are named "<streamNum>_<elementCount>.rws", for example "3_459.rws"
            // is stream 3 holding 459 elements.
            foreach (string strFilepathIter in Directory.GetFiles(mModelDataPath, strElementFilePrefix))
            {
                if (Path.GetExtension(strFilepathIter).ToLowerInvariant() != ".rws")
                    continue;
                string strFilename = Path.GetFileName(strFilepathIter);
                DetermineElementStream(strFilename, ref mElementStreamLatestVersionDict, ref mElementStreamFileNamesToDelete, ref mLatestElementStreamNum);
            }

            strElementFilePrefix = "*.eis";
            foreach (string strFilepathIter in Directory.GetFiles(mModelDataPath, strElementFilePrefix))
            {
                if (Path.GetExtension(strFilepathIter).ToLowerInvariant() != ".eis")
                    continue;
                string strFilename = Path.GetFileName(strFilepathIter);
                // The highest element index stream number is kept in a local and then discarded.
                // GetLatestStreamFiles filters index streams against the highest element stream
                // number instead.
                int currentElmentIndexStreamNum = -1;
                DetermineElementStream(strFilename, ref mElementIndexesStreamLatestVersionDict, ref mElementIndexesStreamFileNamesToDelete, ref currentElmentIndexStreamNum);
            }

            strElementFilePrefix = "*.sis";
            foreach (var filepath in Directory.GetFiles(mModelDataPath, strElementFilePrefix))
            {
                if (Path.GetExtension(filepath).ToLowerInvariant() != ".sis")
                    continue;
                var filename = Path.GetFileName(filepath);
                DetermineSteelIncrementStream(filename);
            }

            // When checkSanity is false, the scan alone counts as success. When it is true, a
            // missing required file surfaces as a FileNotFoundException from CheckSanity rather
            // than as a false return.
            bool bSuccessful = !checkSanity || CheckSanity();
            mIsInitialized = bSuccessful;
            return bSuccessful;
        }// end of Initialize

        /// <summary>
        /// Returns paths of files that should be kept after outdated versions removal
        /// </summary>
        /// <param name="nonElemStreamFiles">Container to be filled with pairs of <non_element_stream_name, file_path></param>
        /// <param name="elemStreamFiles">Container to be filled with pairs of <stream_num, file_path>. Note, stream_num will be starting from 0</param>
        /// <param name="elemIndexesStreamFile">Container to be filled with pairs of <stream_num, file_path>. Note, stream_num will be starting from 0</param>
        /// <param name="steelIncrementStreamFiles"></param>
        /// <returns>false if service was not able to determine path of files to be kept,
        ///          true otherwise</returns>
        public bool GetLatestStreamFiles(IDictionary<string, string> nonElemStreamFiles,
                                         IDictionary<int, string> elemStreamFiles,
                                         IDictionary<int, string> steelIncrementStreamFiles,
                                         IDictionary<int, string> elemIndexesStreamFiles)
        {
            // Callers that do not choose get the sanity check by default.
            return GetLatestStreamFiles(nonElemStreamFiles, elemStreamFiles, steelIncrementStreamFiles,
                                        elemIndexesStreamFiles,
                                        true);
        }

        public bool GetLatestStreamFiles(IDictionary<string, string> nonElemStreamFiles,
                                         IDictionary<int, string> elemStreamFiles,
                                         IDictionary<int, string> steelIncrementStreamFiles,
                                         IDictionary<int, string> elemIndexesStreamFiles, bool checkSanity)
        {
            // Initialization happens lazily on first use. An instance left uninitialized by an
            // earlier failure tries again on every call.
            if (!mIsInitialized)
            {
                if (!Initialize(checkSanity))
                    return false;
            }

            // collect temp file paths for non-element streams
            foreach (var pair in mNonElementStreamLatestVersionDict)
            {
                // Dictionary.Add throws on an existing key, so the caller's containers should be
                // empty before this call.
                nonElemStreamFiles.Add(pair.Key, Path.Combine(mModelDataPath, pair.Value.StreamFileName));
            }

			foreach (var pair in mElementStreamLatestVersionDict)
			{
				// Element streams with zero elements are dropped, except the one with the highest
				// stream number. For example, with streams 0_10, 1_0 and 2_0, only streams 0 and 2
				// are returned.
				if (pair.Value.ElementCount > 0 || pair.Key == mLatestElementStreamNum)
				{
					elemStreamFiles.Add(pair.Key, Path.Combine(mModelDataPath, pair.Value.StreamFileName));
				}
			}
			var latestStreamNum = mLatestElementStreamNum;
			foreach (var pair in mElementIndexesStreamLatestVersionDict)
			{
				// Index streams are filtered against the highest element stream number, not the
				// highest index stream number.
				if (pair.Value.ElementCount > 0 || pair.Key == latestStreamNum)
				{
					elemIndexesStreamFiles.Add(pair.Key, Path.Combine(mModelDataPath, pair.Value.StreamFileName));
				}
			}

			// Steel increment streams are returned without any element-count filtering.
			foreach (var pair in mSteelIncrementStreamLatestVersionDict)
            {
                steelIncrementStreamFiles.Add(pair.Key, Path.Combine(mModelDataPath, pair.Value.StreamFileName));
            }

            return true;
        }// end of GetLatestStreamFiles

        #endregion public interfaces
        //----------------------------------------------
        #region private declarations
        /// <summary>
        /// This class stores the version and file name pair
        /// </summary>
        class NonElemStreamVersionAndFileNamePair
        {
            /// <summary>
            /// This constructor will create version and file name pair
            /// </summary>
            public NonElemStreamVersionAndFileNamePair(VersionNumber version, string filename)
            {
                StreamVersion = version;
                StreamFileName = filename;
            }
            public VersionNumber StreamVersion { get; set; }
            public string StreamFileName { get; set; }
        };

        /// <summary>
        /// This class stores the element count and file name pair
        /// </summary>
        class ElemStreamElementCountAndFileNamePair
        {
            /// <summary>
            /// This constructor will create element count and file name pair
            /// </summary>
            public ElemStreamElementCountAndFileNamePair(int elemCount, string filename)
            {
                ElementCount = elemCount;
                StreamFileName = filename;
            }
            public int ElementCount { get; set; }
            public string StreamFileName { get; set; }
        };

        /// <summary>
        /// This method finds the latest version of the stream, the result is stored in mNonElementStreamLatestVersionDict.
        /// </summary>
        /// <param name="nonElementStreamDataName">Non-element stream name</param>
        /// <param name="nonElementStreamFileName">Stream file name</param>
        private void DetermineNonElementStream(string nonElementStreamDataName, string nonElementStreamFileName)
        {
            if (string.IsNullOrEmpty(nonElementStreamDataName) || string.IsNullOrEmpty(nonElementStreamFileName))
                return;

            // name should be as following : *.*.dat	like	globaldata.1.dat
            string[] strParts = Path.GetFileNameWithoutExtension(nonElementStreamFileName).Split('.');
            if (strParts.Length <= 1 || strParts.Length >= 4)
                return;

            int nStreamVersion = -1;
            try
            {
                nStreamVersion = Convert.ToInt32(strParts[1]);
            }
            catch (Exception)
            {
                // excepion may be generated by Convert.ToInt32 (content wasn't digits)
                return;
            }

            // The stream name comparison ignores case. The dictionary key is the caller's name as
            // it was passed in, not the file's spelling of it.
            if (string.Compare(nonElementStreamDataName, strParts[0], true, CultureInfo.InvariantCulture) != 0
                || nStreamVersion < 0)
                return;

            VersionNumber nonElementStreamVersionNumber = null;
            // Only two-part names can become the latest version. A three-part name, which carries
            // a retry number, is at most added to the delete list and never kept.
            if (strParts.Length == 2)
            {
                nonElementStreamVersionNumber = new VersionNumber(nStreamVersion);
            }
            else
            {
                int retryTime = -1;
                try
                {
                    retryTime = Convert.ToInt32(strParts[2]);
                }
                catch (Exception)
                {
                    return;
                }
                // A negative retry number leaves the file untouched: it is neither kept nor
                // deleted.
                if (retryTime >= 0)
                {
                    mNonElementStreamFileNamesToDelete.Add(nonElementStreamFileName);
                }
                return;
            }
            // if this data is not included before, just record the file name and steam version into mNonElementStreamLatestVersionDict
            if (!mNonElementStreamLatestVersionDict.ContainsKey(nonElementStreamDataName))
            {
                mNonElementStreamLatestVersionDict[nonElementStreamDataName] = new NonElemStreamVersionAndFileNamePair(nonElementStreamVersionNumber, nonElementStreamFileName);
                return;
            }
            //compare current stream version with recorded data
            NonElemStreamVersionAndFileNamePair latestVersionInDict = mNonElementStreamLatestVersionDict[nonElementStreamDataName];
            // A higher version replaces the recorded one and sends the older file to the delete
            // list. For example, if "globaldata.1.dat" is recorded and "globaldata.3.dat" is
            // found, version 3 is kept and "globaldata.1.dat" is queued for deletion.
            if (nonElementStreamVersionNumber.Version > latestVersionInDict.StreamVersion.Version)
            {//update latest data with this stream
                mNonElementStreamLatestVersionDict[nonElementStreamDataName] = new NonElemStreamVersionAndFileNamePair(nonElementStreamVersionNumber, nonElementStreamFileName);
                mNonElementStreamFileNamesToDelete.Add(latestVersionInDict.StreamFileName);
                return;
            }
            else if (nonElementStreamVersionNumber.Version != latestVersionInDict.StreamVersion.Version)
            {
                mNonElementStreamFileNamesToDelete.Add(nonElementStreamFileName);
            }
        }//end of DetermineNonElementStream

        /// <summary>
        /// This method finds the latest version of the stream, the result is stored in mElementStreamLatestVersionDict
        /// </summary>
        /// <param name="elementStreamFileName">Name of file</param>
        /// <param name="streamLatestVersionDict">The dictionary of Num of streams and count of aggregate elements.</param>
        /// <param name="streamFileNamesToDelete">The dictionary needed delete.</param>
        /// <param name="latestStreamNum">Element Stream Latest Num, it should be the cache file count</param>
        private static void DetermineElementStream(string elementStreamFileName, ref IDictionary<int, ElemStreamElementCountAndFileNamePair> streamLatestVersionDict, ref ICollection<string> streamFileNamesToDelete, ref int latestStreamNum)
        {
            if (string.IsNullOrEmpty(elementStreamFileName))
                return;

            // name should be as following : *_*.rws	like	13333_459.rws
            string[] strParts = Path.GetFileNameWithoutExtension(elementStreamFileName).Split('_');
            if (strParts.Length != 2)
                return;

            int currentElmentStreamNum = -1;
            int currentElmentsStreanElementCount = -1;
            try
            {
                currentElmentStreamNum = Convert.ToInt32(strParts[0]);
                currentElmentsStreanElementCount = Convert.ToInt32(strParts[1]);
            }
            catch (Exception)
            {
                // excepion may be generated by Convert.ToInt32 (content wasn't digits)
                return;
            }
            if (currentElmentStreamNum < 0 || currentElmentsStreanElementCount < 0)
                return;
            //if this data is not included before, just record the file name and stream element count into mElementStreamLatestVersionDict
            if (!streamLatestVersionDict.ContainsKey(currentElmentStreamNum))
            {
                streamLatestVersionDict[currentElmentStreamNum] = new ElemStreamElementCountAndFileNamePair(currentElmentsStreanElementCount, elementStreamFileName);
                // The highest stream number is tracked only when a stream number is first seen.
                // Later files for the same number cannot change it.
                latestStreamNum = Math.Max(latestStreamNum, currentElmentStreamNum);
                return;
            }
            // compare current stream elements count with latest recorded
            ElemStreamElementCountAndFileNamePair latestElementStreamCountInDict = streamLatestVersionDict[currentElmentStreamNum];
            // Here the file with the smaller element count wins. For example, with "3_459.rws" and
            // "3_400.rws" present, 400 is kept and "3_459.rws" is queued for deletion, whatever
            // order the directory listing returns them in.
            if (currentElmentsStreanElementCount < latestElementStreamCountInDict.ElementCount)
            {
                // current element stream has smaller elements count as of existing in temporary folder - update element streams latest version info
                streamLatestVersionDict[currentElmentStreamNum] = new ElemStreamElementCountAndFileNamePair(currentElmentsStreanElementCount, elementStreamFileName);
                streamFileNamesToDelete.Add(latestElementStreamCountInDict.StreamFileName);
            }
            else if (currentElmentsStreanElementCount != latestElementStreamCountInDict.ElementCount)
            {
                streamFileNamesToDelete.Add(elementStreamFileName);
            }
            return;
        }//end of DetermineElementStream

        /// <summary>
        /// Both outputs are reset to -1 first, so a false return never leaves stale values in the
        /// ref arguments.
        /// </summary>
        private static bool GetStreamNumberAndElementsCount(string steelIncrementStreamFileName, ref int nStreamNumber, ref int nElemCount)
        {
            bool bSuccessful = false;
            nStreamNumber = -1;
            nElemCount = -1;

            if (steelIncrementStreamFileName != null)
            {
                string[] strParts = Path.GetFileNameWithoutExtension(steelIncrementStreamFileName).Split('_');
                if (strParts.Length == 2)
                {
                    try
                    {
                        nStreamNumber = Convert.ToInt32(strParts[0]);
                        nElemCount = Convert.ToInt32(strParts[1]);

                        bSuccessful = nStreamNumber >= 0 && nElemCount >= 0;
                    }
                    catch (FormatException)
                    {
                        nStreamNumber = -1;
                        nElemCount = -1;
                    }
                }
            }
            return bSuccessful;
        }

        private void DetermineSteelIncrementStream(string steelIncrementStreamFileName)
        {
            int nStreamNumber = -1, nElemCount = -1;
            if (GetStreamNumberAndElementsCount(steelIncrementStreamFileName, ref nStreamNumber, ref nElemCount))
            {
                // if this data is not included before, just record the file name and stream element count into LatestSteelIncrementStreamVersionDict
                if (!mSteelIncrementStreamLatestVersionDict.ContainsKey(nStreamNumber))
                {
                    mSteelIncrementStreamLatestVersionDict[nStreamNumber] = new ElemStreamElementCountAndFileNamePair(nElemCount, steelIncrementStreamFileName);
                }
            }

            return;
        }//end of DetermineSteelIncrementStream

        private void CheckSanityForNonElementStreams()
        {
            ModelDataStreamType nextStreamIdentifier = ModelDataStreamType.mdstGlobalData;
            while ((int)nextStreamIdentifier <= (int)mLastModelDataStreamType)
            {
                if (nextStreamIdentifier != ModelDataStreamType.mdstLinkData)
                {
                    //check physycal existance
                    ModelDataStreamIdentifier curModelDataStreamIdentifier = new ModelDataStreamIdentifier(nextStreamIdentifier);
                    // The lookup uses the lower-cased data name, while the scan stored keys under
                    // DataName as it was returned. The dictionary comparer is case-sensitive, so
                    // those two spellings must agree.
                    string strCurrentStreamDataName = curModelDataStreamIdentifier.DataName.ToLower(CultureInfo.InvariantCulture);
                    if (!mNonElementStreamLatestVersionDict.ContainsKey(strCurrentStreamDataName))
                    {
                        // Every expected non-element stream must exist, except the preview.
                        if (nextStreamIdentifier != ModelDataStreamType.mdstPreview)//preview file is optional now
                            throw new FileNotFoundException("Not found stream file.", strCurrentStreamDataName);
                        // otherwise ignore preview
                    }
                    else
                    {
                        NonElemStreamVersionAndFileNamePair latestVersionPair = mNonElementStreamLatestVersionDict[strCurrentStreamDataName];
                        // The file is checked again because it may have been removed after the
                        // scan.
                        if (!latestVersionPair.StreamVersion.isValid() || !File.Exists(Path.Combine(mModelDataPath, latestVersionPair.StreamFileName)))
                            throw new FileNotFoundException("Not found latest stream file.", strCurrentStreamDataName);
                    }
                }
                nextStreamIdentifier++;
            }
        }

        private void CheckSanityForElementStreams()
        {
            // At least one element stream is required. Index and steel increment streams may be
            // entirely absent.
            if (mElementStreamLatestVersionDict.Count <= 0)
                throw new FileNotFoundException("Not found any element stream file.");

            //check  files
            foreach (ElemStreamElementCountAndFileNamePair latestElementStreamCountInDict in mElementStreamLatestVersionDict.Values)
            {
                if (!File.Exists(Path.Combine(mModelDataPath, latestElementStreamCountInDict.StreamFileName)))
                {
                    throw new FileNotFoundException("Not found stream file.", latestElementStreamCountInDict.StreamFileName);
                }
            }

            foreach (var elementIndexEntry in mElementIndexesStreamLatestVersionDict.Values)
            {
                if (!File.Exists(Path.Combine(mModelDataPath, elementIndexEntry.StreamFileName)))
                    throw new FileNotFoundException("Not found stream file.", elementIndexEntry.StreamFileName);
            }

            foreach (var elementIndexEntry in mSteelIncrementStreamLatestVersionDict.Values)
            {
                if (!File.Exists(Path.Combine(mModelDataPath, elementIndexEntry.StreamFileName)))
                    throw new FileNotFoundException("Not found stream file.", elementIndexEntry.StreamFileName);
            }
        }

        private bool CheckSanity()
        {
            // These containers are null only if Initialize never reached the point of creating
            // them.
            if (null == mNonElementStreamLatestVersionDict
                || null == mElementStreamLatestVersionDict
                || null == mElementIndexesStreamLatestVersionDict
                || null == mSteelIncrementStreamLatestVersionDict)
            {
                return false;
            }

            CheckSanityForNonElementStreams();
            CheckSanityForElementStreams();

            return true;
        }//end of CheckSanity
        #endregion private declarations
        //----------------------------------------------
        #region Dispose methods
        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }//end of Dispose

        /// <summary>
        /// Dispose method, will be called from class members and destructor to perform cleanup.
        /// </summary>
        /// <param name="disposing">If true, then called from class members, otherwise from destructor and clean ONLY managed part</param>
        protected virtual void Dispose(bool disposing)
        {
        }//end of Dispose

        #endregion Dispose methods
    }
}
