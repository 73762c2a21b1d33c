// Stand-in for the CAD host's data-model API: ParameterUtils, questions about parameter ids.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class ParameterUtils
    {
        /// <summary>Built-in parameters have negative ids below the invalid id.</summary>
        public static bool IsBuiltInParameter(ElementId id) => id != null && id.Value < -1;

        /// <summary>The type ids of the host's parameter groups.</summary>
        public static System.Collections.Generic.IList<ForgeTypeId> GetAllBuiltInGroups() => new[] { "data", "general", "geometry", "constraints", "dimensions", "identityData", "materials", "phasing", "text", "graphics" }
            .Select(g => new ForgeTypeId("autodesk.parameter.group:" + g + "-1.0.0")).ToList();

        /// <summary>A cloud region code the host knows: "US", "EMEA", "AUS" and the like (upper-case letters, 2 to 4).</summary>
        public static bool IsValidRegionCode(string region) =>
            region != null && System.Text.RegularExpressions.Regex.IsMatch(region, "^[A-Z]{2,4}$");

        /// <summary>Whether the id names one of the built-in parameter groups (<see cref="GroupTypeId"/>), in any version.</summary>
        public static bool IsBuiltInGroup(ForgeTypeId groupTypeId) =>
            groupTypeId != null && System.Linq.Enumerable.Any(typeof(GroupTypeId).GetProperties(), p => ((ForgeTypeId)p.GetValue(null)).NameEquals(groupTypeId));
    }
}
