// Stand-in for the CAD host's data-model API: a document's steel geometry made outside the persistent model, by element uid.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Steel
{
    public class SteelElementTempGeometryContainer
    {
        public Dictionary<Guid, SteelElementGeometryData> GeometryData { get; } = new Dictionary<Guid, SteelElementGeometryData>();
        public Dictionary<Guid, SteelElementGeometryHistoryData> HistoryData { get; } = new Dictionary<Guid, SteelElementGeometryHistoryData>();

        public void Reset()
        {
            GeometryData.Clear();
            HistoryData.Clear();
        }

        public SteelElementGeometryData AddGeometryData(Guid uid) => GeometryData[uid] = new SteelElementGeometryData();

        public SteelElementGeometryHistoryData AddGeometryHistoryData(Guid uid) => HistoryData[uid] = new SteelElementGeometryHistoryData(uid);
    }
}
