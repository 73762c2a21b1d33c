/*
 * Declares a disposable manager that is initialized, with or without a sanity check, and reports
 * success as a bool. It fills caller-supplied dictionaries with the latest stream files, keyed by
 * string for non-element streams and by integer for element, steel increment and element index
 * streams.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.RS.Common.ClientServer.Helper.ModelStorage;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.VersionManager
{
    /// <summary>
    /// Finds the latest stream files of a model's stored data.
    /// </summary>
    public interface IModelDataVersionManager : IDisposable
    {
        ModelDataStreamType LastModelDataStreamType { get; }

        bool Initialize(bool checkSanity);

        bool GetLatestStreamFiles(IDictionary<string, string> nonElemStreamFiles, IDictionary<int, string> elemStreamFiles,
            IDictionary<int, string> steelIncrementStreamFiles, IDictionary<int, string> elemIndexesStreamFiles);

        bool GetLatestStreamFiles(IDictionary<string, string> nonElemStreamFiles, IDictionary<int, string> elemStreamFiles,
            IDictionary<int, string> steelIncrementStreamFiles, IDictionary<int, string> elemIndexesStreamFiles, bool checkSanity);
    }
}
