/*
 * Accumulates polymeshes into one shared point list and one flat triangle index list, and renders
 * both as space-separated text.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>A triangle mesh of one material.</summary>
    public class SPDMesh
    {
        private readonly List<XYZ> m_points = new List<XYZ>();
        private readonly List<int> m_indices = new List<int>();

        public SPDMesh(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string MaterialName { get; set; }
        /// <summary>
        /// Three indices per triangle, so 9 stored indices give 3 facets.
        /// </summary>
        public int FacetCount { get { return m_indices.Count / 3; } }

        public void Add(PolymeshTopology polymesh)
        {
            // Indices of each added polymesh are shifted by the number of points already stored;
            // for example, after 4 points, facet (0,1,2) is stored as 4 5 6.
            int offset = m_points.Count;
            m_points.AddRange(polymesh.GetPoints());
            foreach (PolymeshFacet facet in polymesh.GetFacets())
                m_indices.AddRange(new[] { offset + facet.V1, offset + facet.V2, offset + facet.V3 });
        }

        internal string PointsText
        {
            // Each coordinate is narrowed to float and written round-trip in invariant culture, as
            // x y z per point.
            get { return string.Join(" ", m_points.SelectMany(p => new[] { p.X, p.Y, p.Z }).Select(v => ((float)v).ToString("R", CultureInfo.InvariantCulture))); }
        }

        internal string IndicesText
        {
            get { return string.Join(" ", m_indices); }
        }
    }
}
