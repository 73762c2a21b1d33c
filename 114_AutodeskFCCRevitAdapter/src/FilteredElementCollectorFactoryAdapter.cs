/*
 * Creates native collectors and element filters from abstraction inputs and wraps each one so
 * FilteredElementCollectorAdapter can use it.
 */
using System;
using System.Linq;
using Autodesk.FCC.Abstractions;
using RevitDB = Autodesk.Revit.DB;

namespace Autodesk.FCC.RevitAdapter
{
    public class FilteredElementCollectorFactoryAdapter : IFilteredElementCollectorFactory
    {
        public IFilteredElementCollector Create(IDocument document)
        {
            // A collector needs the native document, so only a DocumentAdapter is accepted;
            // anything else, null included, throws ArgumentException.
            if (document is not DocumentAdapter adapter)
                throw new ArgumentException("document must be a DocumentAdapter", nameof(document));
            // Every call starts a new collector with no conditions.
            return new FilteredElementCollectorAdapter(new RevitDB.FilteredElementCollector(adapter.NativeDocument));
        }
        
        public IElementFilter CreateMulticategoryFilter(System.Collections.Generic.IList<BuiltInCategoryAbstraction> categories)
        {
            // Each abstraction category is mapped, in order, into a new native list. Example: two
            // categories give a two-item list, and the filter passes elements in either category.
            var revitCats = new System.Collections.Generic.List<RevitDB.BuiltInCategory>(
                categories.Select(BuiltInCategoryMapper.ToRevit)
            );
            return new ElementFilterAdapter(new RevitDB.ElementMulticategoryFilter(revitCats));
        }

        public IElementFilter CreateClassFilter(Type type)
        {
            return new ElementFilterAdapter(new RevitDB.ElementClassFilter(type));
        }
        public IElementFilter CreateCategoryFilter(BuiltInCategoryAbstraction category)
        {
            return new ElementFilterAdapter(new RevitDB.ElementCategoryFilter(BuiltInCategoryMapper.ToRevit(category)));
        }
    }
}
