/*
 * An attribute convention that, placed on a controller or action, strips the listed filter types
 * from that model's filter list while MVC builds its application model. Both Apply overloads share
 * one removal routine, which collects all matches first and deletes them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Authorization;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Autodesk.AspNetCore.Conventions
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class ExcludeFiltersAttribute : Attribute, IControllerModelConvention, IActionModelConvention
    {
        private readonly Type[] _filterTypes;

        public ExcludeFiltersAttribute(params Type[] filters)
        {
            _filterTypes = filters;
        }

        public void Apply(ControllerModel controllerModel)
        {
            RemoveFilters(controllerModel.Filters);
        }

        public void Apply(ActionModel actionModel)
        {
            RemoveFilters(actionModel.Filters);
        }

        private void RemoveFilters(IList<IFilterMetadata> filters)
        {
            var filtersToRemove = new List<IFilterMetadata>();
            foreach (var filterType in this._filterTypes)
            {
                // Matching is on the exact runtime type, so a filter that derives from a listed
                // type stays in place.
                var exactTypeFilters = filters.Where(x => x.GetType() == filterType);

                filtersToRemove.AddRange(exactTypeFilters);
            }

            foreach (var filter in filtersToRemove.Distinct())
            {
                filters.Remove(filter);
            }
        }
    }
}
