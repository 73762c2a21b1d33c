using System;
using System.Collections.Generic;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Collects Elements matching filter criteria.
    /// </summary>
    public interface IFilteredElementCollector
    {
        /// <summary>
        /// Filters elements which are instances of a given Class. You may include derived classes. For example, 
        /// you may specify the System.Type for the Autodesk.Revit.DB.Element class or any of its direct or 
        /// indirect subclasses.
        /// </summary>
        /// <param name="type">A .NET type object used to identify the result of the type argument.</param>
        /// <returns>This collector changed to include only elements which are instances of a given class.</returns>
        IFilteredElementCollector OfClass(Type type);

        /// <summary>
        /// Filters elements which belong to a given category. Use this method when you want to get, for example, 
        /// all walls or ceilings.
        /// </summary>
        /// <param name="category">The category to match all returned Element should be placed in.</param>
        /// <returns>This collector changed to include only elements which are in the specified category.</returns>
        IFilteredElementCollector OfCategory(BuiltInCategoryAbstraction category);

        /// <summary>
        /// Filters out for items that are types or instances of given category of types.
        /// </summary>
        /// <returns>This collector changed to filter out elements that are types.</returns>
        IFilteredElementCollector WhereElementIsNotElementType();

        /// <summary>
        /// Filters elements conforming to logic within an ElementFilter.
        /// </summary>
        /// <param name="filter">The filter to use.</param>
        /// <returns>This collector, changed after adding the filter.</returns>
        IFilteredElementCollector WherePasses(IElementFilter filter);

        /// <summary>
        ///  Extracts the collected elements into a .NET generic list.
        /// </summary>
        /// <returns>IList of IElement.</returns>
        IList<IElement> ToElements();

        /// <summary>
        /// Extracts the IDs of collected elements into a .NET generic list.
        /// </summary>
        /// <returns>IList of IElementIds.</returns>
        IList<IElementId> ToElementIds();
    }
}
