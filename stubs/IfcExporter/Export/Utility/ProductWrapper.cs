// Stand-in for the IFC exporter library: ProductWrapper, the products one element's export made, with their placements.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Revit.IFC.Export.Toolkit;

namespace Revit.IFC.Export.Utility
{
    public class ProductWrapper : IDisposable
    {
        private ProductWrapper()
        {
        }

        public static ProductWrapper Create(ExporterIFC exporterIFC, bool allowRelateToLevel) => new ProductWrapper();

        /// <summary>The products added, each with the level of its placement.</summary>
        public IList<Tuple<Element, IFCAnyHandle, ElementId>> Products { get; } = new List<Tuple<Element, IFCAnyHandle, ElementId>>();

        public void AddElement(Element element, IFCAnyHandle handle, PlacementSetter setter, IFCExtrusionCreationData data, bool relateToLevel) =>
            Products.Add(Tuple.Create(element, handle, relateToLevel ? setter?.LevelId : null));

        public void RegisterHandleWithElementType(ElementType elementType, IFCAnyHandle typeHandle, HashSet<IFCAnyHandle> propertySets)
        {
            if (elementType != null)
                ExporterCacheManager.ElementTypeToHandleCache.Register(elementType.Id, typeHandle);
        }

        public void Dispose()
        {
        }
    }
}
