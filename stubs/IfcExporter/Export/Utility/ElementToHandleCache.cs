// Stand-in for the IFC exporter library: ElementToHandleCache, the handle each exported element got.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public class ElementToHandleCache
    {
        public Dictionary<ElementId, Tuple<IFCAnyHandle, IFCExportInfoPair>> ElementIdToHandleAndInfo { get; } =
            new Dictionary<ElementId, Tuple<IFCAnyHandle, IFCExportInfoPair>>();

        public void Register(ElementId elementId, IFCAnyHandle handle, IFCExportInfoPair exportType = null)
        {
            if (elementId != null && !ElementIdToHandleAndInfo.ContainsKey(elementId))
                ElementIdToHandleAndInfo[elementId] = Tuple.Create(handle, exportType ?? new IFCExportInfoPair());
        }
    }
}
