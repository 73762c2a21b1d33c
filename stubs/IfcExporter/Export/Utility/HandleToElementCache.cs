// Stand-in for the IFC exporter library: HandleToElementCache, the element each handle was exported from.
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public class HandleToElementCache
    {
        private readonly Dictionary<IFCAnyHandle, ElementId> m_ids = new Dictionary<IFCAnyHandle, ElementId>();

        public ElementId Find(IFCAnyHandle handle) => handle != null && m_ids.TryGetValue(handle, out ElementId id) ? id : ElementId.InvalidElementId;

        public void Register(IFCAnyHandle handle, ElementId elementId)
        {
            if (handle != null && !m_ids.ContainsKey(handle))
                m_ids[handle] = elementId;
        }
    }
}
