// Stand-in for the CAD host's data-model API: WallUtils, whether a wall's ends may join other walls.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public static class WallUtils
    {
        private static readonly ConditionalWeakTable<Wall, HashSet<int>> s_disallowed = new ConditionalWeakTable<Wall, HashSet<int>>();

        public static bool IsWallJoinAllowedAtEnd(Wall wall, int end) => !(s_disallowed.TryGetValue(wall, out var ends) && ends.Contains(end));

        public static void AllowWallJoinAtEnd(Wall wall, int end) => s_disallowed.GetOrCreateValue(wall).Remove(end);

        public static void DisallowWallJoinAtEnd(Wall wall, int end) => s_disallowed.GetOrCreateValue(wall).Add(end);
    }
}
