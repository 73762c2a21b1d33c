/*
 * Pairs a NumberingParameter with its display name and the set of category ids in which it is
 * offered. GetAllFromCategories asks NumberingSchema for the parameters available in each category
 * and merges repeats into one entry whose category set grows. It can then append two fixed
 * built-in parameters and the caller's numbering parameter, each marked available in every given
 * category. The resulting list is what ParametersSource filters for display.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using NumberingUI.Properties;
using Autodesk.NumberingUI;

namespace Autodesk.NumberingUI
{
    public class ParameterInfo
    {
        internal NumberingParameter Parameter { get; private set; }
        public HashSet<ElementId> CategoriesWhereAvailable { get; private set; }
        public string Name { get; private set; }

        internal ParameterInfo(NumberingParameter param, HashSet<ElementId> categoriesWhereAvailable, string name)
        {
            Parameter = param;
            CategoriesWhereAvailable = categoriesWhereAvailable;
            Name = name;
        }

        /// <summary>
        /// Result order: entries found in the categories, in the order they were found, then the
        /// two fixed parameters, then the custom one when its id is valid.
        /// </summary>
        static public IEnumerable<ParameterInfo> GetAllFromCategories(Document document, IEnumerable<BuiltInCategory> categoryIds, ElementId numberingParameterId, bool addAdditionalParameters = true)
        {
            List<ParameterInfo> parametersAvailableInCategories = new List<ParameterInfo>();

            // Both fixed parameters and the custom one are created with the Native type.
            NumberingParameter analyticalNumParam =
                new NumberingParameter(((BuiltInParameter)(-1002050)).ToElementId(),
                    NumberingParameterType.Native);
            NumberingParameter memberForcesNumParam =
                new NumberingParameter(((BuiltInParameter)(-1002051)).ToElementId(),
                    NumberingParameterType.Native);
            NumberingParameter customParameter =
                new NumberingParameter(numberingParameterId,
                    NumberingParameterType.Native);

            // The names are computed once here, and the category sets are filled inside the loop
            // below.
            ParameterInfo analyticalParam = new ParameterInfo(analyticalNumParam, new HashSet<ElementId>(), analyticalNumParam.ParameterToString(document));
            ParameterInfo memberForcesParam = new ParameterInfo(memberForcesNumParam, new HashSet<ElementId>(), memberForcesNumParam.ParameterToString(document));
            ParameterInfo customParam = new ParameterInfo(customParameter, new HashSet<ElementId>(), customParameter.ParameterToString(document));

            foreach (BuiltInCategory categoryId in categoryIds)
            {
                foreach (NumberingParameter parameter in NumberingSchema.GetAvailableParameters(categoryId.ToElementId(), document))
                {
                    // Example: if parameter P is returned for categories A and B, the first match
                    // creates an entry with {A}, and the second finds it by id and type and adds
                    // B, giving {A, B}.
                    var index = parametersAvailableInCategories.FindIndex(param => param.Parameter.Equal(parameter));
                    if (index != -1)
                    {
                        parametersAvailableInCategories[index].CategoriesWhereAvailable.Add(categoryId.ToElementId());
                    }
                    else
                    {
                        var name = parameter.ParameterToString(document);
                        parametersAvailableInCategories.Add(new ParameterInfo(parameter, new HashSet<ElementId>() { categoryId.ToElementId() }, name));
                    }
                }
                // The additional parameters are always available in every category
                analyticalParam.CategoriesWhereAvailable.Add(categoryId.ToElementId());
                memberForcesParam.CategoriesWhereAvailable.Add(categoryId.ToElementId());
                customParam.CategoriesWhereAvailable.Add(categoryId.ToElementId());
            }

            // The three extra entries are still built and filled before being discarded here.
            if (!addAdditionalParameters)
            {
                return parametersAvailableInCategories;
            }
            
            parametersAvailableInCategories.Add(analyticalParam);
            parametersAvailableInCategories.Add(memberForcesParam);
            // An invalid numbering parameter id leaves the custom entry out, even though its
            // category set was filled.
            if (numberingParameterId != ElementId.InvalidElementId)
            {
                parametersAvailableInCategories.Add(customParam);
            }

            return parametersAvailableInCategories;
        }
    }
}
