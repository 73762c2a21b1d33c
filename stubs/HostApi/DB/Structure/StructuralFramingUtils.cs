// Stand-in for the CAD host's data-model API: StructuralFramingUtils, whether a beam's ends may join other framing.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB.Structure
{
    public static class StructuralFramingUtils
    {
        private static readonly ConditionalWeakTable<FamilyInstance, HashSet<int>> s_disallowed = new ConditionalWeakTable<FamilyInstance, HashSet<int>>();

        /// <summary>
        /// Any end number is taken here, with no open transaction needed; Revit accepts only 0 or 1
        /// and throws otherwise.
        /// </summary>
        public static bool IsJoinAllowedAtEnd(FamilyInstance familyInstance, int end) =>
            !(s_disallowed.TryGetValue(familyInstance, out var ends) && ends.Contains(end));

        public static void AllowJoinAtEnd(FamilyInstance familyInstance, int end) => s_disallowed.GetOrCreateValue(familyInstance).Remove(end);

        public static void DisallowJoinAtEnd(FamilyInstance familyInstance, int end) => s_disallowed.GetOrCreateValue(familyInstance).Add(end);
    }
}
