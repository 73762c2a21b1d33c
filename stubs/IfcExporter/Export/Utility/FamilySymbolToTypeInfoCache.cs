// Stand-in for the IFC exporter library: FamilySymbolToTypeInfoCache, the type information exported per symbol and export type.
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit.IFC.Common.Enums;

namespace Revit.IFC.Export.Utility
{
    public class FamilySymbolToTypeInfoCache
    {
        private readonly Dictionary<(ElementId, bool, IFCExportType), FamilyTypeInfo> m_infos = new Dictionary<(ElementId, bool, IFCExportType), FamilyTypeInfo>();

        public FamilyTypeInfo Find(ElementId symbolId, bool flipped, IFCExportType exportType) =>
            m_infos.TryGetValue((symbolId, flipped, exportType), out FamilyTypeInfo info) ? info : null;

        public void Register(ElementId symbolId, bool flipped, IFCExportType exportType, FamilyTypeInfo info) =>
            m_infos[(symbolId, flipped, exportType)] = info;
    }
}
