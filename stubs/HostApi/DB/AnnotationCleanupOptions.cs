// Stand-in for the CAD host's data-model API: AnnotationCleanupOptions, the session's annotation-cleanup settings.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class AnnotationCleanupOptions
    {
        private static int s_ppiOnSheet = 166;
        private static int s_zoomedPixelLength = 448;
        private static string s_basedirPath = "";
        private static string s_pythonPath = "";
        private static IList<ElementId> s_ignoreForOverlap = new List<ElementId>();
        private static bool s_ignoreSurfacePatterns, s_ignoreCutPatterns, s_ignoreHalftone;
        private static readonly Dictionary<ElementId, Dictionary<ElementId, bool>> s_cleanupMaps = new Dictionary<ElementId, Dictionary<ElementId, bool>>();

        public static int GetPpiOnSheet() => s_ppiOnSheet;
        public static void SetPpiOnSheet(int value) => s_ppiOnSheet = value;
        public static int GetZoomedPixelLength() => s_zoomedPixelLength;
        public static void SetZoomedPixelLength(int value) => s_zoomedPixelLength = value;
        public static string GetBasedirPath() => s_basedirPath;
        public static void SetBasedirPath(string value) => s_basedirPath = value ?? "";
        public static string GetPythonPath() => s_pythonPath;
        public static void SetPythonPath(string value) => s_pythonPath = value ?? "";
        public static IList<ElementId> GetCategoryIdsToIgnoreForOverlap() => s_ignoreForOverlap.ToList();
        public static void SetCategoryIdsToIgnoreForOverlap(IList<ElementId> ids) => s_ignoreForOverlap = (ids ?? new List<ElementId>()).ToList();
        public static bool GetIgnoreSurfacePatterns() => s_ignoreSurfacePatterns;
        public static void SetIgnoreSurfacePatterns(bool value) => s_ignoreSurfacePatterns = value;
        public static bool GetIgnoreCutPatterns() => s_ignoreCutPatterns;
        public static void SetIgnoreCutPatterns(bool value) => s_ignoreCutPatterns = value;
        public static bool GetIgnoreHalftone() => s_ignoreHalftone;
        public static void SetIgnoreHalftone(bool value) => s_ignoreHalftone = value;

        /// <summary>
        /// Whether each annotation category is cleaned in the view: the stored choice, else true for the annotation
        /// categories of the view's elements (or of the given elements).
        /// </summary>
        public static IDictionary<ElementId, bool> GetCategoryIdsToCleanupMapWithScope(View view, IList<ElementId> elementIds)
        {
            var map = new Dictionary<ElementId, bool>();
            IEnumerable<Element> elements = elementIds != null && elementIds.Count > 0 ? elementIds.Select(view.Document.GetElement) : view.Document.Elements;
            foreach (Category category in elements.Where(e => e?.Category != null && (e is TextNote || e is IndependentTag || e is SpatialElementTag)).Select(e => e.Category))
                map[category.Id] = true;
            if (s_cleanupMaps.TryGetValue(view.Id, out Dictionary<ElementId, bool> stored))
                foreach (var (id, included) in stored)
                    map[id] = included;
            return map;
        }

        public static void SetCategoryIdsToCleanupMap(View view, IDictionary<ElementId, bool> map) =>
            s_cleanupMaps[view.Id] = new Dictionary<ElementId, bool>(map);
    }
}
