/*
 * Describes one selectable source in a parameter filter and decides which ParameterInfo entries
 * that source shows. GetParametersSourcesFromCategories builds the list in this order: a "common"
 * and an "all" entry (when there is more than one category or any typed source), then one entry
 * for each category the document can resolve, then one entry for each non-Native parameter type
 * found among the parameters. AvailableParameter tests a parameter against a source's kind, its
 * category count and its category id.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NumberingUI.Properties;
using Autodesk.NumberingUI;

namespace Autodesk.NumberingUI
{
    /// <summary>
    /// A source of the parameters from which the parameters can be filtered.
    /// </summary>
    public class ParametersSource
    {
        /// <summary>
        /// None stands for Native and Custom parameter types. GetParametersSourcesFromCategories
        /// never creates a source of that kind.
        /// </summary>
        private enum SourceTypes
        {
            None, // No source selected
            FromOneCategory, // Parameters which are available in the selected category
            FromCategoriesUnion, // Parameters which are available in at least one of the selected category
            FromCategoriesIntersection, // Parameters which are available in all the selected category
            Analytical, // All analytical parameters
            MemberForces,
            FromRoom,
            ToRoom,
            Physical,
            StructuralSection,
            StructuralMaterial,
            Room,
        }

        private readonly SourceTypes SourceType;
        /// <summary>
        /// Used only by the intersection test, where it is compared with the size of a parameter's
        /// category set.
        /// </summary>
        private readonly int TotalNumberOfCategories;
        public string Name { get; private set; }
        /// <summary>
        /// Stays InvalidElementId for every source except the single-category one.
        /// </summary>
        private readonly ElementId CategoryId = ElementId.InvalidElementId;

        /// <summary>
        /// Native, Custom and unknown types map to None, so they never produce a typed source.
        /// </summary>
        private static SourceTypes NumberingParameterTypeToSourceType(NumberingParameterType numberingParameterType)
        {
            switch (numberingParameterType)
            {
                case NumberingParameterType.Analytical:
                    return SourceTypes.Analytical;
                case NumberingParameterType.FromRoom:
                    return SourceTypes.FromRoom;
                case NumberingParameterType.MemberForces:
                    return SourceTypes.MemberForces;
                case NumberingParameterType.Native:
                    return SourceTypes.None;
                case NumberingParameterType.Physical:
                    return SourceTypes.Physical;
                case NumberingParameterType.StructuralSection:
                    return SourceTypes.StructuralSection;
                case NumberingParameterType.ToRoom:
                    return SourceTypes.ToRoom;
                case NumberingParameterType.Room:
                    return SourceTypes.Room;
                case NumberingParameterType.StructuralMaterial:
                    return SourceTypes.StructuralMaterial;
                case NumberingParameterType.Custom:
                    return SourceTypes.None;
                default:
                    return SourceTypes.None;
            }
        }

        /// <summary>
        /// Only typed sources get a name here. None and the category-based kinds fall through to an
        /// empty string.
        /// </summary>
        private static string SourceTypeToString(SourceTypes sourceTypes)
        {
            switch (sourceTypes)
            {
                case SourceTypes.Analytical:
                    return Resource1.Analytical;
                case SourceTypes.FromRoom:
                    return Resource1.FromRoom;
                case SourceTypes.MemberForces:
                    return Resource1.MemberForces;
                case SourceTypes.Physical:
                    return Resource1.Physical;
                case SourceTypes.StructuralSection:
                    return Resource1.StructuralSection;
                case SourceTypes.ToRoom:
                    return Resource1.ToRoom;
                case SourceTypes.Room:
                    return Resource1.Room;
                case SourceTypes.StructuralMaterial:
                    return Resource1.StructuralMaterial;
            }
            return "";
        }

        public ParametersSource(ElementId category, string name)
        {
            CategoryId = category;
            SourceType = SourceTypes.FromOneCategory;
            Name = name;
            TotalNumberOfCategories = 1;
        }

        private ParametersSource(string name, SourceTypes sourceTypes)
        {
            CategoryId = ElementId.InvalidElementId;
            SourceType = sourceTypes;
            Name = name;
            TotalNumberOfCategories = 1;
        }

        /// <summary>
        /// true gives the union ("all") source and false gives the intersection ("common") source.
        /// </summary>
        private ParametersSource(string name, bool allCategories, int totalNumberOfCategories)
        {
            CategoryId = ElementId.InvalidElementId;
            Name = name;
            SourceType = allCategories ? SourceTypes.FromCategoriesUnion : SourceTypes.FromCategoriesIntersection;
            TotalNumberOfCategories = totalNumberOfCategories;
        }

        static internal IEnumerable<ParametersSource> GetParametersSourcesFromCategories(Document document, IEnumerable<BuiltInCategory> categoryIds, IEnumerable<ParameterInfo> parameters)
        {
            var parametersSources = new List<ParametersSource>();

            foreach (var parameterInfo in parameters)
            {
                var sourceType = NumberingParameterTypeToSourceType(parameterInfo.Parameter.NumberingParameterType);
                // One source per distinct type. Example: parameters of types Analytical,
                // Analytical and Room give two sources.
                if (sourceType != SourceTypes.None)
                    if (parametersSources.FindIndex(ps => ps.SourceType == sourceType) == -1)
                    {
                        parametersSources.Add(new ParametersSource(SourceTypeToString(sourceType), sourceType));
                    }
            }

            var sources = new List<ParametersSource>();

            var numberOfCat = categoryIds.Count();
            // With a single category and no typed parameters, only that category's own entry is
            // listed.
            if (numberOfCat > 1 || parametersSources.Count > 0 )
            {
                sources.Add(new ParametersSource(Resource1.CommonToAllTargetCategories, false, numberOfCat));
                sources.Add(new ParametersSource(Resource1.FromAllCategories, true, numberOfCat + parametersSources.Count));
            }
            foreach (BuiltInCategory categoryId in categoryIds)
            {
                Category category;
                // A category that get_Item throws for is skipped rather than failing the whole
                // list.
                try
                {
                    category = document.Settings.Categories.get_Item(categoryId);
                }
                catch
                {
                    continue;
                }
                
                sources.Add(new ParametersSource(new ElementId(categoryId), category.Name));
            }

            // Typed sources come after all category-based entries.
            sources.AddRange(parametersSources);
            return sources;
        }

        internal bool AvailableParameter(ParameterInfo parameterInfo)
        {
            // The union source accepts every parameter without checking.
            if (SourceType == SourceTypes.FromCategoriesUnion)
            {
                return true; // Available from at least one selected category
            }

            var parameterSourceType = NumberingParameterTypeToSourceType(parameterInfo.Parameter.NumberingParameterType);
            // Only typed sources can match here, because the mapping never yields a category-based
            // kind.
            if (SourceType == parameterSourceType)
            {
                return true;
            }

            // A non-Native parameter appears only under the union source or its own typed source.
            if (parameterInfo.Parameter.NumberingParameterType != NumberingParameterType.Native)
            {
                return false;
            }

            // Example: with three target categories, a parameter available in {A, B, C} has count
            // 3 and is shown under the common source, while one available in {A, B} is not.
            if (SourceType == SourceTypes.FromCategoriesIntersection
                && parameterInfo.CategoriesWhereAvailable.Count == TotalNumberOfCategories)
            {
                return true; // Available from all selected categories
            }

            // For a single-category source, this checks its own category. The other sources hold
            // InvalidElementId here.
            if (parameterInfo.CategoriesWhereAvailable.Contains(CategoryId))
            {
                return true;
            }

            return false;
        }
    }
}
