using System.Collections.Generic;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions
{
    /// <summary>
    /// Wraps one model element for export. Its parameters, category and related elements are
    /// reached only through this proxy.
    /// </summary>
    public interface IElementProxy
    {
        /// <summary>
        /// Get a specific Parameter
        /// </summary>
        IParameterProxy GetParameter(long builtinParameterId);

        /// <summary>
        /// Get a list of Parameters
        /// </summary>
        IList<IParameterProxy> GetOrderedParameters();

        /// <summary>
        /// Get the ElementId
        /// </summary>
        long GetId();

        /// <summary>
        /// Get the ElementId's value for this element's Category, or null if not set or invalid
        /// </summary>
        long? GetCategoryId();

        /// <summary>
        /// Get this element's Category proxy object
        /// </summary>
        ICategoryProxy GetCategory();

        /// <summary>
        /// Get the element name
        /// </summary>
        string GetName();

        /// <summary>
        /// Get the element UUID
        /// </summary>
        string GetUniqueId();

        /// <summary>
        /// Get the element's Family name
        /// </summary>
        string GetFamilyName();

        /// <summary>
        /// Get Type name if this element is a family instance
        /// </summary>
        string GetElementTypeName();

        /// <summary>
        /// if this element is a family type
        /// </summary>
        bool IsElementType();

        /// <summary>
        /// someone should check if the element Category Allows Component with this componentTypeId
        /// </summary>
        bool AllowsComponentType(string componentTypeId);

        /// <summary>
        /// Get the geometic closure element Elements, except the site and project location
        /// </summary>
        IElementProxy GetOtherElement(long otherId);

        /// <summary>
        /// Get internal Revit Element
        /// </summary>
        object GetElement();

        /// <summary>
        /// Whether this element's CategoryId is valid
        /// </summary>
        bool HasValidCategoryId();

        /// <summary>
        /// Whether the current document is for site location only
        /// </summary>
        bool IsActiveSite();

        /// <summary>
        /// Get the site location element
        /// </summary>
        IElementProxy GetSiteLocationElement();
    }
}
