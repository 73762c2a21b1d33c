using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// The geometry of one element or symbol: its meshes by material, the placements of the
    /// geometry it contains and its RPC content.
    /// </summary>
    public class SPDGeometryNode
    {
        private readonly Dictionary<string, SPDMesh> m_meshes = new Dictionary<string, SPDMesh>();

        public string NodeID { get; set; }
        public Transform MeshTransform { get; set; } = Transform.Identity;
        public List<string> Materials { get; } = new List<string>();
        public List<LinkedElement> SubNodeLinkElements { get; } = new List<LinkedElement>();
        public List<string> Rpcs { get; } = new List<string>();

        public bool HasMesh { get { return m_meshes.Values.Any(m => m.FacetCount > 0); } }
        public bool HasSubNodes { get { return SubNodeLinkElements.Count > 0; } }
        public bool HasRPC { get { return Rpcs.Count > 0; } }

        public IEnumerable<SPDMesh> Meshes { get { return m_meshes.Values; } }

        public SPDMesh getSPDMesh(string name)
        {
            SPDMesh mesh;
            if (!m_meshes.TryGetValue(name, out mesh))
                m_meshes.Add(name, mesh = new SPDMesh(name));
            return mesh;
        }

        /// <summary>Drops the meshes (the geometry was written before); materials stay for comparisons.</summary>
        public void clearMesh()
        {
            m_meshes.Clear();
        }
    }
}
