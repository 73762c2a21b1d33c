// Stand-in for the CAD host's data-model API: LabelUtils, the user-visible names of built-in ids.
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB
{
    public static class LabelUtils
    {
        /// <summary>The user-visible name of a parameter group ("autodesk.parameter.group:identityData-1.0.0" gives "Identity Data").</summary>
        public static string GetLabelForGroup(ForgeTypeId groupTypeId)
        {
            string id = groupTypeId?.TypeId ?? "";
            int start = id.IndexOf(':') + 1, end = id.LastIndexOf('-');
            string name = end > start ? id.Substring(start, end - start) : id.Substring(start);
            var words = System.Text.RegularExpressions.Regex.Split(name, "(?<=[a-z])(?=[A-Z])");
            return string.Join(" ", System.Linq.Enumerable.Select(words, w => w.Length > 0 ? char.ToUpperInvariant(w[0]) + w.Substring(1) : w));
        }

        /// <summary>The unit's name, from its id: "autodesk.unit.unit:cubicFeetPerMinute-1.0.0" gives "Cubic Feet Per Minute".</summary>
        public static string GetLabelForUnit(ForgeTypeId unitTypeId) => GetLabelForGroup(unitTypeId);

        /// <summary>The unit symbol's text, from its id: "autodesk.unit.symbol:kN-1.0.0" gives "kN".</summary>
        public static string GetLabelForSymbol(ForgeTypeId symbolTypeId)
        {
            string id = symbolTypeId?.TypeId ?? "";
            int start = id.IndexOf(':') + 1, end = id.LastIndexOf('-');
            return end > start ? id.Substring(start, end - start) : id.Substring(start);
        }

        /// <summary>The category's name, from its id: OST_GenericModel gives "Generic Model".</summary>
        public static string GetLabelFor(BuiltInCategory category) =>
            Category.IsBuiltInCategoryValid(category) ? Regex.Replace(category.ToString().Substring(4), "(?<=[a-z])(?=[A-Z])", " ")
                : throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The category is not a valid built-in category.", "category");
    }
}
