/*
 * Wraps one native FilteredElementCollector, narrows it through chained calls, then returns the
 * matching elements or ids as abstraction wrappers. Each narrowing method applies its condition to
 * the same native collector and returns this, so conditions build up on that one collector in call
 * order.
 */
using System;
using System.Linq;
using Autodesk.FCC.Abstractions;

namespace Autodesk.FCC.RevitAdapter
{
    public class FilteredElementCollectorAdapter : IFilteredElementCollector
    {
        private Autodesk.Revit.DB.FilteredElementCollector _collector;
        
        public FilteredElementCollectorAdapter(Autodesk.Revit.DB.FilteredElementCollector collector)
        {
            _collector = collector;
        }
        
        public IFilteredElementCollector OfClass(Type type)
        {
            _collector.OfClass(type);
            return this; // Return self for method chaining
        }
        
        public IFilteredElementCollector OfCategory(BuiltInCategoryAbstraction category)
        {
            // The abstraction category is translated by BuiltInCategoryMapper before it reaches
            // Revit.
            _collector.OfCategory(BuiltInCategoryMapper.ToRevit(category));
            return this;
        }
        
        public IFilteredElementCollector WhereElementIsNotElementType()
        {
            _collector.WhereElementIsNotElementType();
            return this;
        }
        
        public IFilteredElementCollector WherePasses(IElementFilter filter)
        {
            // Only filters made by this adapter layer carry a native filter; any other
            // IElementFilter, null included, throws.
            if (filter is not ElementFilterAdapter adapter)
                throw new Revit.Exceptions.ArgumentException("filter must be an ElementFilterAdapter", nameof(filter));
            _collector.WherePasses(adapter.NativeFilter);
            return this;
        }
        
        public System.Collections.Generic.IList<IElement> ToElements()
        {
            // Each call returns a new list of new wrappers, so editing the list leaves the
            // collector untouched.
            return _collector.ToElements().Select(e => (IElement)new ElementAdapter(e)).ToList();
        }
        
        public System.Collections.Generic.IList<IElementId> ToElementIds()
        {
            return _collector.ToElementIds().Select(e => (IElementId)new ElementIdAdapter(e)).ToList();
        }
    }
}
