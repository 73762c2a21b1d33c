// Stand-in for the IFC exporter library: TypeRelationsCache, the occurrences of each IFC type object (written as type relations at the end).
using System.Collections.Generic;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public class TypeRelationsCache
    {
        private readonly Dictionary<IFCAnyHandle, HashSet<IFCAnyHandle>> m_relations = new Dictionary<IFCAnyHandle, HashSet<IFCAnyHandle>>();

        public void Add(IFCAnyHandle typeHandle, IFCAnyHandle occurrence)
        {
            if (!m_relations.TryGetValue(typeHandle, out HashSet<IFCAnyHandle> occurrences))
                m_relations[typeHandle] = occurrences = new HashSet<IFCAnyHandle>();
            occurrences.Add(occurrence);
        }

        public ICollection<IFCAnyHandle> this[IFCAnyHandle typeHandle] =>
            m_relations.TryGetValue(typeHandle, out HashSet<IFCAnyHandle> o) ? o : new HashSet<IFCAnyHandle>();
    }
}
