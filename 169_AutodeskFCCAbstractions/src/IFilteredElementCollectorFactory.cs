using System;
using System.Collections.Generic;

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Interface for a factory that creates IFilteredElementCollector objects.
    /// </summary>
    public interface IFilteredElementCollectorFactory
    {
        /// <summary>
        /// Create a collector for a specified Document.
        /// </summary>
        /// <param name="document">The document to create the collector for.</param>
        /// <returns>An IFilteredElementCollector.</returns>
        IFilteredElementCollector Create(IDocument document);

        /// <summary>
        /// Create a multi-category filter from a List of BuiltInCategories
        /// </summary>
        /// <param name="categories">A collection of enums indicating which categories are to be searched</param>
        /// <returns>An IElementMultiCategoryFilter</returns>
        IElementFilter CreateMulticategoryFilter(IList<BuiltInCategoryAbstraction> categories);

        /// <summary>
        /// Instantiate a filter which checks for class type.
        /// </summary>
        /// <param name="type">An instance of System.Type.</param>
        /// <returns>A IElementFilter.</returns>
        IElementFilter CreateClassFilter(Type type);

        /// <summary>
        /// Instantiate a filter which checks for element category. 
        /// All Elements with a Category other than the given one will be ignored for Collector.
        /// </summary>
        /// <param name="category">A built in category.</param>
        /// <returns>A IElementFilter.</returns>
        IElementFilter CreateCategoryFilter(BuiltInCategoryAbstraction category);
    }
}
