// Stand-in for the IFC exporter library: LevelInfoCache, the exported levels by id and by elevation.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public class LevelInfoCache
    {
        private readonly Dictionary<ElementId, IFCLevelInfo> m_levels = new Dictionary<ElementId, IFCLevelInfo>();

        public void AddLevelInfo(ElementId levelId, IFCLevelInfo levelInfo) => m_levels[levelId] = levelInfo;

        public IFCLevelInfo GetLevelInfo(ElementId levelId) =>
            levelId != null && m_levels.TryGetValue(levelId, out IFCLevelInfo info) ? info : null;

        /// <summary>The level ids, lowest elevation first.</summary>
        public IList<ElementId> GetLevelsByElevation() => m_levels.OrderBy(p => p.Value.Elevation).Select(p => p.Key).ToList();
    }
}
