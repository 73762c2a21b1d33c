// Stand-in for the IFC exporter library: ExporterCacheManager, the caches one export shares (the ones called).
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public static class ExporterCacheManager
    {
        public static ExportOptionsCache ExportOptionsCache { get; private set; } = new ExportOptionsCache();
        public static LevelInfoCache LevelInfoCache { get; private set; } = new LevelInfoCache();
        public static ElementToHandleCache ElementToHandleCache { get; private set; } = new ElementToHandleCache();
        public static ElementTypeToHandleCache ElementTypeToHandleCache { get; private set; } = new ElementTypeToHandleCache();
        public static TypeRelationsCache TypeRelationsCache { get; private set; } = new TypeRelationsCache();
        public static FamilySymbolToTypeInfoCache FamilySymbolToTypeInfoCache { get; private set; } = new FamilySymbolToTypeInfoCache();
        public static HandleToElementCache HandleToElementCache { get; private set; } = new HandleToElementCache();
        public static MaterialSetCache MaterialSetCache { get; private set; } = new MaterialSetCache();
        public static IFCAnyHandle OwnerHistoryHandle { get; set; }

        /// <summary>Starts the caches afresh for a new export.</summary>
        public static void Clear()
        {
            ExportOptionsCache = new ExportOptionsCache();
            LevelInfoCache = new LevelInfoCache();
            ElementToHandleCache = new ElementToHandleCache();
            ElementTypeToHandleCache = new ElementTypeToHandleCache();
            TypeRelationsCache = new TypeRelationsCache();
            FamilySymbolToTypeInfoCache = new FamilySymbolToTypeInfoCache();
            HandleToElementCache = new HandleToElementCache();
            MaterialSetCache = new MaterialSetCache();
            OwnerHistoryHandle = null;
        }
    }
}
