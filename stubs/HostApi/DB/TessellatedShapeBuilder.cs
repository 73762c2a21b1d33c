// Stand-in for the CAD host's data-model API: TessellatedShapeBuilder, makes geometry from faces given by their points. The faces are
// fanned into triangles of one mesh; a solid needs a closed face set (every edge shared by two faces), else the fallback decides.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class TessellatedShapeBuilder : APIObject
    {
        private readonly List<TessellatedFace> m_faces = new List<TessellatedFace>();
        private TessellatedShapeBuilderResult m_result;

        public TessellatedShapeBuilderTarget Target { get; set; } = TessellatedShapeBuilderTarget.Solid;

        public TessellatedShapeBuilderFallback Fallback { get; set; } = TessellatedShapeBuilderFallback.Mesh;

        public void OpenConnectedFaceSet(bool isSolid) { }

        public void AddFace(TessellatedFace face) => m_faces.Add(face);

        public void CloseConnectedFaceSet() { }

        public void Build()
        {
            var vertices = new List<XYZ>();
            var triangles = new List<int>();
            var edges = new Dictionary<(string, string), int>();
            string Key(XYZ p) => $"{p.X:R},{p.Y:R},{p.Z:R}";
            foreach (TessellatedFace face in m_faces.Where(f => f.Vertices.Count >= 3))
            {
                int first = vertices.Count;
                vertices.AddRange(face.Vertices);
                for (int i = 1; i + 1 < face.Vertices.Count; i++)
                    triangles.AddRange(new[] { first, first + i, first + i + 1 });
                for (int i = 0; i < face.Vertices.Count; i++)
                {
                    string a = Key(face.Vertices[i]), b = Key(face.Vertices[(i + 1) % face.Vertices.Count]);
                    var edge = string.CompareOrdinal(a, b) < 0 ? (a, b) : (b, a);
                    edges[edge] = edges.TryGetValue(edge, out int n) ? n + 1 : 1;
                }
            }
            bool closed = edges.Count > 0 && edges.Values.All(n => n == 2);
            bool abort = triangles.Count == 0 || Target == TessellatedShapeBuilderTarget.Solid && !closed && Fallback == TessellatedShapeBuilderFallback.Abort;
            m_result = new TessellatedShapeBuilderResult(abort ? new List<GeometryObject>() : new List<GeometryObject> { new Mesh(vertices, triangles) });
        }

        /// <summary>The built geometry; null before Build.</summary>
        public TessellatedShapeBuilderResult GetBuildResult() => m_result;
    }
}
