/*
 * Wraps a Revit Element behind IElementProxy and reads most answers live from the element on each
 * call. Only built-in parameter lookups are memoized, in a dictionary keyed by BuiltInParameter.
 * Related elements it hands back, such as the active project location or another element by id,
 * come from ElementProxyFactory and so are EvaluatedElementProxy instances rather than this type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy.Data;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    [ExcludeFromCodeCoverage]
    internal class ElementProxy : IElementProxy
    {
        public Element Element { get; }

        /// <summary>
        /// Cache for GetParameter; it holds only parameters that were found, so a miss is looked up
        /// again every time.
        /// </summary>
        private readonly Dictionary<BuiltInParameter, IParameterProxy> _parameters;

        internal ElementProxy(Element element)
        {
            this.Element = element ?? throw new ArgumentNullException(nameof(element));
            this._parameters = new Dictionary<BuiltInParameter, IParameterProxy>();
        }

        public long GetId()
        {
            return this.Element.Id.Value;
        }

        public string GetName()
        {
            return this.Element.Name;
        }

        public string GetUniqueId()
        {
            return this.Element.UniqueId;
        }

        public ICategoryProxy GetCategory()
        {
            // Throws ArgumentNullException through CategoryProxy when the element has no category,
            // whereas GetCategoryId returns null.
            return CategoryProxyFactory.CreateCategoryProxy(this.Element.Category);
        }
        public long? GetCategoryId()
        {
            return this.Element.Category?.Id.Value;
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
                // Without a site location, no element can be the active site.
                return false;
            }
            // True only for the element that is the document's site location itself.
            return location.Id == this.Element.Id;
        }

        public IElementProxy GetSiteLocationElement()
        {
            Element element = this.Element.Document?.ActiveProjectLocation;
            // Null when the element has no document or the document has no active project
            // location.
            return element != null ? ElementProxyFactory.CreateElementProxy(element) : null;
        }

        public virtual bool AllowsComponentType(string componentTypeId)
        {
            // Every component type is accepted here.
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

        public IElementProxy GetOtherElement(long elementId)
        {
            // Null when the id names no element in this element's document.
            Element element = this.Element?.Document?.GetElement(new ElementId(elementId));
            return element != null ? ElementProxyFactory.CreateElementProxy(element) : null;
        }

        public IParameterProxy GetParameter(long builtinParameterType)
        {
            IParameterProxy parameterProxy = null;

            // The cast never fails; the IsDefined check below filters out ids that are not members
            // of the enum.
            BuiltInParameter builtInParameter = (BuiltInParameter)builtinParameterType;
            // Undefined ids short-circuit and return null; on a cache hit, TryGetValue has already
            // set parameterProxy, so the Revit lookup is skipped.
            if (System.Enum.IsDefined(typeof(BuiltInParameter), builtInParameter) && !this._parameters.TryGetValue(builtInParameter, out parameterProxy))
            {
                var revitParameter = this.Element.get_Parameter((BuiltInParameter)builtinParameterType);
                if (revitParameter != null)
                {
                    parameterProxy = ParameterProxyFactory.CreateParameterProxy(revitParameter);
                    // Only non-null parameters are cached, and the key was just found missing, so
                    // Add cannot meet an existing key.
                    this._parameters.Add(builtInParameter, parameterProxy);
                }
            }

            return parameterProxy;
        }

        public IList<IParameterProxy> GetOrderedParameters()
        {
            // Builds fresh live ParameterProxy objects on every call, in the element's own
            // parameter order.
            return this.Element.GetOrderedParameters().Select(ParameterProxyFactory.CreateParameterProxy).ToList();
        }

        public string GetFamilyName()
        {
            //For element instances, get the FAMILY_NAME_PARAM and for other element types, use FAMILY_NAME property of element itself.
            string familyName = this.Element.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM)?.AsValueString();
            // An empty string counts as missing just like null, so a parameter set to "" falls
            // through to the next source; if both parameters are empty, the element name from
            // GetName is used.
            if (string.IsNullOrEmpty(familyName))
            {
                familyName = this.Element.get_Parameter(BuiltInParameter.ALL_MODEL_FAMILY_NAME)?.AsValueString();
                if (string.IsNullOrEmpty(familyName))
                {
                    familyName = this.GetName();
                }
            }
            return familyName;
        }

        public string GetElementTypeName()
        {
            string name = string.Empty;
            var elementTypeId = this.Element.GetTypeId();

            // Elements without a type give an empty name.
            if (elementTypeId != null && elementTypeId != ElementId.InvalidElementId)
            {
                //While not returning ElementType elements in FilteredElementCollector
                //element.GetTypeId() returns elementTypeId even for Elementtypes which results into Document.GetElement(elementTypeId) return null object.
                name = this.Element.Document.GetElement(elementTypeId)?.Name ?? string.Empty;
            }

            return name;
        }

        public bool HasValidCategoryId()
        {
            // Rejects a missing category, a missing id, and the id value -1, which is the value
            // ElementId.InvalidElementId holds.
            return (this.Element.Category is not null) && (this.Element.Category.Id is not null) && (this.Element.Category.Id.Value != -1);
        }
    }
}
