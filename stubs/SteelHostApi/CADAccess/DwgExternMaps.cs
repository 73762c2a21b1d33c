// Stand-in for the steel host's CAD access API: named maps from object handles to text stored in a drawing.
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.CADAccess
{
    public static class DwgExternMaps
    {
        /// <summary>Copies the drawing's map of that name into the dictionary (entries added; none when the drawing has no such map).</summary>
        public static void getAS2IFCMap(CADLink.Database.Database dwg, string name, ref Dictionary<long, string> map)
        {
            if (map == null) map = new Dictionary<long, string>();
            if (dwg.ExternMaps.TryGetValue(name, out Dictionary<long, string> stored))
                foreach (var pair in stored) map[pair.Key] = pair.Value;
        }

        /// <summary>Stores a copy of the map in the drawing under the name.</summary>
        public static void setAS2IFCMap(CADLink.Database.Database dwg, string name, Dictionary<long, string> map)
        {
            dwg.ExternMaps[name] = new Dictionary<long, string>(map);
        }
    }
}
