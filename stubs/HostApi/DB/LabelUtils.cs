// Stand-in for the CAD host's data-model API: LabelUtils, the user-visible names of built-in ids.
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB
{
    public static class LabelUtils
    {
        /// <summary>The category's name, from its id: OST_GenericModel gives "Generic Model".</summary>
        public static string GetLabelFor(BuiltInCategory category) =>
            Category.IsBuiltInCategoryValid(category) ? Regex.Replace(category.ToString().Substring(4), "(?<=[a-z])(?=[A-Z])", " ")
                : throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The category is not a valid built-in category.", "category");
    }
}
