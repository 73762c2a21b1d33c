using System.Collections.Generic;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// Geometry already written, by instance geometry id and view category (detail level and
    /// phase), with every variant of an id; one cache per linked model.
    /// </summary>
    internal class GeometryCachedData
    {
        private readonly Dictionary<string, SPDGeometryNode> m_byCategory = new Dictionary<string, SPDGeometryNode>();
        private readonly Dictionary<string, List<SPDGeometryNode>> m_similar = new Dictionary<string, List<SPDGeometryNode>>();
        private readonly Dictionary<ElementId, GeometryCachedData> m_linked = new Dictionary<ElementId, GeometryCachedData>();

        public SPDGeometryNode GetGeometry(string geometryId, string category)
        {
            SPDGeometryNode node;
            return m_byCategory.TryGetValue(category + "|" + geometryId, out node) ? node : null;
        }

        /// <summary>The variants written for the id, or null when there is none.</summary>
        public List<SPDGeometryNode> GetSimilarGeometryList(string geometryId)
        {
            List<SPDGeometryNode> list;
            return m_similar.TryGetValue(geometryId, out list) ? list : null;
        }

        public void AddGeometry(string geometryId, SPDGeometryNode node, string category)
        {
            m_byCategory[category + "|" + geometryId] = node;
            List<SPDGeometryNode> list;
            if (!m_similar.TryGetValue(geometryId, out list))
                m_similar.Add(geometryId, list = new List<SPDGeometryNode>());
            if (!list.Contains(node))
                list.Add(node);
        }

        public GeometryCachedData GetLinkedGeometryCachedData(ElementId linkSymbolId)
        {
            GeometryCachedData data;
            if (!m_linked.TryGetValue(linkSymbolId, out data))
                m_linked.Add(linkSymbolId, data = new GeometryCachedData());
            return data;
        }
    }
}
