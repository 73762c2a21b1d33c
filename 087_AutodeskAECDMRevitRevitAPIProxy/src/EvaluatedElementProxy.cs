/*
 * Wraps a Revit Element from a snapshot taken at construction. An ElementCache supplies the name,
 * unique id, family name and parameter values, and every cached parameter becomes an
 * EvaluatedParameterProxy up front. Parameters are indexed three ways: the ordered public list, a
 * map of those whose ids are BuiltInParameter members, and a map of additional parameters.
 * GetParameter checks both maps before falling back to a live Revit lookup, whose result is added
 * to the built-in map. Category, site and element-type queries still read the live element.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    [ExcludeFromCodeCoverage]
    internal class EvaluatedElementProxy : IElementProxy
    {
        public Element Element { get; }

        private ElementCache ElementCache { get; }

        /// <summary>
        /// Same order as ElementCache.SortedPublicParameters; the constructor fills it once.
        /// </summary>
        private readonly IParameterProxy[] _sortedPublicParameters;
        /// <summary>
        /// Also receives live ParameterProxy entries from GetParameter fallbacks, so it can hold
        /// both proxy types.
        /// </summary>
        private readonly Dictionary<BuiltInParameter, IParameterProxy> _builtinParameters;
        private readonly Dictionary<BuiltInParameter, IParameterProxy> _additionalParameters;

        internal EvaluatedElementProxy(Element element)
        {
            this.Element = element ?? throw new ArgumentNullException(nameof(element));
            this.ElementCache = new ElementCache(element);
            this._builtinParameters = new Dictionary<BuiltInParameter, IParameterProxy>();
            // Sized to match the cached list so the loop below fills every slot by index.
            this._sortedPublicParameters = new IParameterProxy[this.ElementCache.SortedPublicParameters.Length];
            int count = 0;
            foreach (ParameterCache parameter in this.ElementCache.SortedPublicParameters)
            {
                var parameterProxy = ParameterProxyFactory.CreateParameterProxy(parameter);
                if (Enum.IsDefined(typeof(BuiltInParameter), parameter.Id))
                {
                    // TryAdd keeps the first proxy when two cached parameters share an id; the
                    // duplicate still appears in the ordered array.
                    this._builtinParameters.TryAdd((BuiltInParameter)parameter.Id, parameterProxy);
                }
                this._sortedPublicParameters[count++] = parameterProxy;
            }
            this._additionalParameters = new Dictionary<BuiltInParameter, IParameterProxy>(this.ElementCache.AdditionalParameters.Length);
            foreach (ParameterCache parameter in this.ElementCache.AdditionalParameters)
            {
                // AdditionalParameters have IDs outside the valid range for a BuiltinParameter.
                // Just insert them directly into the dictionary.
                BuiltInParameter builtinParameter = (BuiltInParameter)parameter.Id;
                var parameterProxy = ParameterProxyFactory.CreateParameterProxy(parameter);
                // TryAdd again keeps the first proxy on a repeated id.
                _additionalParameters.TryAdd(builtinParameter, parameterProxy);
            }
        }

        public IList<IParameterProxy> GetOrderedParameters()
        {
            // Returns the internal array itself, so every caller sees the same proxy instances;
            // through IList it cannot grow or shrink.
            return this._sortedPublicParameters;
        }

        public long GetId()
        {
            return this.Element.Id.Value;
        }

        public string GetName()
        {
            // This is the name as read when the proxy was built, not the element's current name.
            return this.ElementCache.Name;
        }

        public string GetUniqueId()
        {
            return this.ElementCache.UniqueId;
        }

        public ICategoryProxy GetCategory()
        {
            // Throws ArgumentNullException through CategoryProxy when the element has no category.
            return CategoryProxyFactory.CreateCategoryProxy(this.Element.Category);
        }

        public bool IsElementType()
        {
            return this.Element is ElementType;
        }

        public bool IsActiveSite()
        {
            // attempt to type as SiteLocation
            SiteLocation location = this.Element.Document?.SiteLocation;

            //For docuemnts without any variant information, Site location reference is null.
            if (location == null)
            {
                return false;
            }
            return location.Id == this.Element.Id;
        }

        public IElementProxy GetSiteLocationElement()
        {
            Element element = this.Element.Document?.ActiveProjectLocation;
            return element != null ? ElementProxyFactory.CreateElementProxy(element) : null;
        }

        public virtual bool AllowsComponentType(string componentTypeId)
        {
            // No restriction here; ClosureElementProxy overrides this to filter by type id.
            return true;
        }

        public object GetElement()
        {
            return this.Element;
        }

        public override string ToString()
        {
            return this.Element.Id.ToString();
        }

        public long? GetCategoryId()
        {
            return this.Element.Category?.Id.Value;
        }

        public string GetFamilyName()
        {
            // An empty or null cached family name falls back to the cached name.
            return string.IsNullOrEmpty(this.ElementCache.FamilyName) ? this.ElementCache.Name : this.ElementCache.FamilyName;
        }

        public string GetElementTypeName()
        {
            string name = string.Empty;
            var elementTypeId = this.Element.GetTypeId();

            // An element whose type id is invalid gives an empty string.
            if (elementTypeId != null && elementTypeId != ElementId.InvalidElementId)
            {
                //While not returning ElementType elements in FilteredElementCollector
                //element.GetTypeId() returns elementTypeId even for Element types which results into Document.GetElement(elementTypeId) return null object.
                name = this.Element.Document.GetElement(elementTypeId)?.Name ?? string.Empty;
            }

            return name;
        }
        public IParameterProxy GetParameter(long builtinParameterId)
        {
            // Any long is accepted, so ids outside the enum can still match an additional
            // parameter.
            var builtInParameter = (BuiltInParameter)builtinParameterId;
            // try to get builtin parameters
            if (_builtinParameters.TryGetValue(builtInParameter, out IParameterProxy parameterProxy))
            {
                return parameterProxy;
            }
            // Checked second, so a built-in entry wins over an additional one with the same id.
            if (_additionalParameters.TryGetValue(builtInParameter, out parameterProxy))
            {
                return parameterProxy;
            }

            // if no parameterProxy was created before, do so now
            // AND add to dictionary for next query
            var revitParameter = this.Element.get_Parameter((BuiltInParameter)builtinParameterId);
            if (revitParameter != null)
            {
                parameterProxy = ParameterProxyFactory.CreateParameterProxy(revitParameter);
                // Add cannot clash because the built-in lookup above just missed; a null Revit
                // result is not cached and is looked up again on the next call.
                this._builtinParameters.Add(builtInParameter, parameterProxy);
            }

            return parameterProxy;
        }

        /// <summary>
        /// Explicit implementation, reachable only through an IElementProxy reference.
        /// </summary>
        IElementProxy IElementProxy.GetOtherElement(long elementId)
        {
            Element element = this.Element?.Document?.GetElement(new ElementId(elementId));
            // Null when the id names no element in the document.
            return element != null ? ElementProxyFactory.CreateElementProxy(element) : null;
        }

        public bool HasValidCategoryId()
        {
            // The value -1 is the one ElementId.InvalidElementId holds.
            return (this.Element.Category is not null) && (this.Element.Category.Id is not null) && (this.Element.Category.Id.Value != -1);
        }
    }
}
