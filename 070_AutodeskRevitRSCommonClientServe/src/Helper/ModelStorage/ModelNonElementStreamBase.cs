/*
 * Base for accessors of a single non-element stream. The constructor fixes the stream type and the
 * data format version. The protected helper asks ModelDataVersionManager for the latest files in a
 * model data folder and picks out this stream's file by its DataName.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.RS.Common.ClientServer.DataContract.Model;
using Autodesk.Revit.RS.Common.ClientServer.Helper.VersionManager;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.ModelStorage
{
    /// <summary>
    /// Abstract class for explicit and implicit ModelGlobal Accessor.
    /// </summary>
    public abstract class ModelNonElementStreamBase
    {
        protected ModelDataStreamIdentifier        m_ModelDataStreamIdentifier;
        protected DataFormatVersion  m_DataFormatVersion;

        protected ModelNonElementStreamBase(DataFormatVersion dataFormatVersion, ModelDataStreamType streamType)
        {
            // The three element-type streams are refused because StreamName throws for them and
            // their data files come back keyed by integer id, not by DataName.
            if (streamType == ModelDataStreamType.mdstElementStream ||
                streamType == ModelDataStreamType.mdstSteelIncrementStream ||
                streamType == ModelDataStreamType.mdstElementIndexesStream)
            {
                throw new ArgumentException("stream type should not be element stream!");
            }
            m_ModelDataStreamIdentifier = new ModelDataStreamIdentifier(streamType);
            m_DataFormatVersion = dataFormatVersion;
        }

        protected virtual string getLastestStreamFileFromModelDataFolder(string modelDataFolderPath)
        {
            IDictionary<string, string> dataFiles = new Dictionary<string, string>();
            IDictionary<int, string> tempElementFileList = new Dictionary<int, string>();
            IDictionary<int, string> tempIndexesFileList = new Dictionary<int, string>();
            IDictionary<int, string> tempIncrementFileList = new Dictionary<int, string>();

            // The version manager is disposed when the using block ends; only the path string is
            // used after that.
            using (IModelDataVersionManager modelDataVersionManager = new ModelDataVersionManager(modelDataFolderPath, m_DataFormatVersion))
            {
                // All four dictionaries are filled, but only the non-element dictionary is
                // consulted; the three id-keyed dictionaries are discarded.
                if (!modelDataVersionManager.GetLatestStreamFiles(dataFiles, tempElementFileList, tempIncrementFileList, tempIndexesFileList))
                {
                    return string.Empty;
                }

                // An empty string, not null or an exception, signals both a failed version lookup
                // and a missing entry, so callers must test for it.
                if (!dataFiles.ContainsKey(m_ModelDataStreamIdentifier.DataName))
                {
                    return string.Empty;
                }
            }
            return dataFiles[m_ModelDataStreamIdentifier.DataName];
        }
    }
}
