// Stand-in for the CAD host's data-model API: IFCFile, the IFC file being exported, holding its entity instances.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.IFC
{
    public class IFCFile
    {
        private readonly List<IFCAnyHandle> m_instances = new List<IFCAnyHandle>();
        private int m_lastId;

        public IFCAnyHandle CreateInstance(string typeName)
        {
            var handle = new IFCAnyHandle(typeName, ++m_lastId);
            m_instances.Add(handle);
            return handle;
        }

        /// <summary>The instances of the type (exact name), or all instances when the name is null.</summary>
        public IList<IFCAnyHandle> GetInstances(string typeName = null) =>
            m_instances.FindAll(h => typeName == null || h.TypeName == typeName);

        public void Delete(IFCAnyHandle handle)
        {
            if (handle != null && m_instances.Remove(handle))
                handle.HasValue = false;
        }
    }
}
