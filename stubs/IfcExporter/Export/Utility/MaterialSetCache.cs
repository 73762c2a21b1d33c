// Stand-in for the IFC exporter library: MaterialSetCache, the material layer or profile set exported per type.
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public class MaterialSetCache
    {
        private readonly Dictionary<ElementId, IFCAnyHandle> m_sets = new Dictionary<ElementId, IFCAnyHandle>();

        public IFCAnyHandle Find(ElementId typeId) => typeId != null && m_sets.TryGetValue(typeId, out IFCAnyHandle h) ? h : null;

        public void Register(ElementId typeId, IFCAnyHandle materialSet) => m_sets[typeId] = materialSet;
    }
}
