// Stand-in for the CAD host's data-model API: PolymeshTopology, an exported triangle mesh with one normal per facet.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Built from a mesh, with per-facet normals taken from vertex order and plan coordinates used
    /// as UVs; Revit supplies polymeshes to export contexts and may give per-point normals.
    /// </summary>
    public class PolymeshTopology : APIObject
    {
        private readonly List<XYZ> m_points;
        private readonly List<PolymeshFacet> m_facets = new List<PolymeshFacet>();
        private readonly List<XYZ> m_normals = new List<XYZ>();

        public PolymeshTopology(Mesh mesh)
        {
            m_points = new List<XYZ>(mesh.Vertices);
            for (int i = 0; i < mesh.NumTriangles; i++)
            {
                MeshTriangle t = mesh.get_Triangle(i);
                var facet = new PolymeshFacet((int)t.get_Index(0), (int)t.get_Index(1), (int)t.get_Index(2));
                m_facets.Add(facet);
                m_normals.Add(m_points[facet.V2].Subtract(m_points[facet.V1]).CrossProduct(m_points[facet.V3].Subtract(m_points[facet.V1])).Normalize());
            }
        }

        public int NumberOfPoints => m_points.Count;

        public int NumberOfFacets => m_facets.Count;

        public int NumberOfNormals => m_normals.Count;

        public DistributionOfNormals DistributionOfNormals => DistributionOfNormals.OnEachFacet;

        public IList<XYZ> GetPoints() => new List<XYZ>(m_points);

        public IList<PolymeshFacet> GetFacets() => new List<PolymeshFacet>(m_facets);

        public IList<XYZ> GetNormals() => new List<XYZ>(m_normals);

        /// <summary>Texture coordinates: the points' plan coordinates.</summary>
        public IList<UV> GetUVs() => m_points.Select(p => new UV(p.X, p.Y)).ToList();
    }
}
