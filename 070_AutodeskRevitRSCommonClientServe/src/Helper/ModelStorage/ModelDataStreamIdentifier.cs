/*
 * Wraps a ModelDataStreamType and converts it to three names used when moving model data between a
 * data folder and a structured storage file. DataName is the key into the latest-data-file
 * dictionary, StreamName is the stream's name inside its storage, and SubStorage is the containing
 * sub-storage, or null for the root. RvtFile and ModelNonElementStreamBase create one instance per
 * stream type and read these names. The three element-type streams have no StreamName and are
 * instead stored under numeric ids. Comparison uses the enum's numeric order, so identifiers sort
 * by stream type.
 */
using System;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.Helper.VersionManager;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.ModelStorage
{
    //
    // This class is used for model data stream internal identifier
    //
    public class ModelDataStreamIdentifier : IComparable<ModelDataStreamIdentifier>
    {
        //
        // Model data stream type, see ModelDataStreamType enumeration's definition
        //
        private ModelDataStreamType mModelDataStreamType = ModelDataStreamType.mdstElementStream;

        //
        // Constructor
        // Parameter "streamType" : 
        //     the stream type, see ModelDataStreamType enumeration's definition
        //
        public ModelDataStreamIdentifier(ModelDataStreamType streamType)
        {
            // No validation is done: any enum value, including an undefined one, is stored, and a
            // bad value only surfaces when StreamName or SubStorage throws.
            mModelDataStreamType = streamType;
        }

        // read-only property
        public ModelDataStreamType StreamType { get { return mModelDataStreamType; } }
        
        /// <summary>
        /// Read-only property, convert the stream type to a corresponding data name.
        /// </summary>
        public virtual string DataName
        {
            get
            {
                // mdstElementStream has no case of its own and, like any undefined value, falls to
                // the default "elementstream". Unlike the two properties below, this one never
                // throws.
                switch (mModelDataStreamType)
                {
                    case ModelDataStreamType.mdstGlobalData:
                        return "global";
                    case ModelDataStreamType.mdstHistoryTable:
                        return "history";
                    case ModelDataStreamType.mdstElementTable:
                        return "elemtable";
                    case ModelDataStreamType.mdstWorksetTable:
                        return "partitiontable";
                    case ModelDataStreamType.mdstIncrementTable:
                        return "incrementtable";
                    case ModelDataStreamType.mdstFormats:
                        return "formats";
                    case ModelDataStreamType.mdstContents:
                        return "contents";
                    case ModelDataStreamType.mdstPreview:
                        return "preview";
                    case ModelDataStreamType.mdstBasicFileInfo:
                        return "basicfileinfo";
                    case ModelDataStreamType.mdstContentDocuments:
                        return "contentdocuments";
                    case ModelDataStreamType.mdstTransmissionData:
                        return "transmissiondata";
                    case ModelDataStreamType.mdstProjectInformation:
                        return "projectinformation";
                    case ModelDataStreamType.mdstLinkData:
                        return "linkdata";
                    case ModelDataStreamType.mdstSteelIncrementStream:
                        return "steelincrementstream";
                    case ModelDataStreamType.mdstElementIndexesStream:
                        return "elementindexesstream";
                    default:
                        return "elementstream";
                }
            }
        }
        

        /// <summary>
        /// Read-only property, convert the stream type to a corresponding stream name in a storage.
        /// Element streams have no fixed stream name.
        /// </summary>
        public virtual string StreamName
        {
            get
            {
                // mdstGlobalData and mdstFormats both map to "Latest"; the streams stay apart
                // because SubStorage puts them in "Global" and "Formats". The three element-type
                // streams have no case and throw here, so callers must name them some other way,
                // as RvtFile does with numeric ids.
                switch (mModelDataStreamType)
                {
                    case ModelDataStreamType.mdstGlobalData:
                        return "Latest";
                    case ModelDataStreamType.mdstHistoryTable:
                        return "History";
                    case ModelDataStreamType.mdstElementTable:
                        return "ElemTable";
                    case ModelDataStreamType.mdstWorksetTable:
                        return "PartitionTable";
                    case ModelDataStreamType.mdstIncrementTable:
                        return "DocumentIncrementTable";
                    case ModelDataStreamType.mdstFormats:
                        return "Latest";
                    case ModelDataStreamType.mdstContents:
                        return "Contents";
                    case ModelDataStreamType.mdstPreview:
                        return "RevitPreview4.0";
                    case ModelDataStreamType.mdstBasicFileInfo:
                        return "BasicFileInfo";
                    case ModelDataStreamType.mdstContentDocuments:
                        return "ContentDocuments";
                    case ModelDataStreamType.mdstTransmissionData:
                        return "TransmissionData";
                    case ModelDataStreamType.mdstProjectInformation:
                        return "ProjectInformation";
                    case ModelDataStreamType.mdstLinkData:
                        return "LinkData";
                    default:
                        throw new ArgumentException("Invalid stream type.");
                }
            }
        }

        /// <summary>
        /// Read-only property, convert the stream type to a corresponding sub-storage name.
        /// Streams stored directly under the root storage have no sub-storage (null).
        /// If stream type is element stream, the sub-storage name is "Partitions".
        /// If stream type is contentdocuments stream, the sub-storage name is called global.
        /// </summary>
        public virtual string SubStorage
        {
            get
            {
                // This table is the layout of the written file. For example, mdstHistoryTable is
                // stored as "History" inside "Global", while mdstBasicFileInfo is stored as
                // "BasicFileInfo" at the root because this returns null. mdstLinkData has no case
                // and throws.
                switch (mModelDataStreamType)
                {
                    case ModelDataStreamType.mdstGlobalData:
                    case ModelDataStreamType.mdstHistoryTable:
                    case ModelDataStreamType.mdstElementTable:
                    case ModelDataStreamType.mdstWorksetTable:
                    case ModelDataStreamType.mdstIncrementTable:
                    case ModelDataStreamType.mdstContentDocuments:
                        return "Global";
                    case ModelDataStreamType.mdstFormats:
                        return "Formats";
                    case ModelDataStreamType.mdstContents:
                    case ModelDataStreamType.mdstPreview:
                    case ModelDataStreamType.mdstBasicFileInfo:
                    case ModelDataStreamType.mdstTransmissionData:
                    case ModelDataStreamType.mdstProjectInformation:
                        return null;
                    case ModelDataStreamType.mdstElementStream:
                        return "Partitions";
                    case ModelDataStreamType.mdstSteelIncrementStream:
                        return "SteelModelIncrements";
                    case ModelDataStreamType.mdstElementIndexesStream:
                        return "Indexes";
                    default:
                        throw new ArgumentException("Invalid stream type.");
                }
            }
        }

        // Used to tell whether the corresponding stream type is an element stream
        [Obsolete]
        public bool IsElementStream
        {
            get
            { 
                // True for exactly the three types that ModelNonElementStreamBase rejects and that
                // RvtFile writes as numbered streams.
                return mModelDataStreamType == ModelDataStreamType.mdstElementStream 
                    || mModelDataStreamType == ModelDataStreamType.mdstSteelIncrementStream
                    || mModelDataStreamType == ModelDataStreamType.mdstElementIndexesStream;
            }
        }

        // strong type comparison
        public virtual int CompareTo(ModelDataStreamIdentifier otherStreamId)
        {
            // A null argument sorts before this instance, which follows the IComparable
            // convention.
            if (otherStreamId == null)
            {
                return 1;
            }

            // Ordering follows the enum's numeric values, the same order RvtFile walks when it
            // counts up from mdstGlobalData.
            return this.mModelDataStreamType.CompareTo(otherStreamId.StreamType);
        }

    }
}
