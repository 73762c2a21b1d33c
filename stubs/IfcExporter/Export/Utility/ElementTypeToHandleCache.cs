// Stand-in for the IFC exporter library: ElementTypeToHandleCache, the IFC type object each element type got.
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public class ElementTypeToHandleCache
    {
        private readonly Dictionary<ElementId, IFCAnyHandle> m_handles = new Dictionary<ElementId, IFCAnyHandle>();

        public IFCAnyHandle Find(ElementId typeId) => typeId != null && m_handles.TryGetValue(typeId, out IFCAnyHandle h) ? h : null;

        public void Register(ElementId typeId, IFCAnyHandle handle) => m_handles[typeId] = handle;
    }
}
