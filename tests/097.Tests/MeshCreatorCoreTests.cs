using System.Collections.Generic;
using System.Linq;
using Autodesk.FCC.Abstractions;
using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core;
using Autodesk.Revit.Addin.FormaAnalysisUI.Core.Abstractions;
using Autodesk.Revit.DB;
using Xunit;

namespace FormaAnalysisUI.Tests
{
    public class MeshCreatorCoreTests
    {
        /// <summary>
        /// Points pass through unchanged, so output coordinates are the raw vertex values.
        /// </summary>
        private sealed class Identity : ITransform
        {
            public IXYZ OfPoint(IXYZ point) => point;
        }

        // Two triangles sharing an edge, all normals pointing the given way.
        private sealed class Quad : IMesh
        {
            private readonly double _normalZ;
            public Quad(double normalZ) => _normalZ = normalZ;
            public int NumTriangles => 2;
            public IList<IXYZ> Vertices => new[] { P(0, 0), P(1, 0), P(0, 1), P(1, 1) };
            /// <summary>
            /// One normal covers every triangle; a negative Z makes the quad down-facing.
            /// </summary>
            public IList<IXYZ> GetNormals() => new[] { (IXYZ)new XYZAdapter(new XYZ(0, 0, _normalZ)) };
            public IMesh Transformed(ITransform transform) => this;
            /// <summary>
            /// The two triangles share vertices 1 and 2.
            /// </summary>
            public IList<IXYZ> GetTriangleVertices(int i) => i == 0 ? new[] { Vertices[0], Vertices[1], Vertices[2] } : new[] { Vertices[2], Vertices[1], Vertices[3] };
            private static IXYZ P(double x, double y) => new XYZAdapter(new XYZ(x, y, 0));
        }

        [Fact]
        public void MlFilterDropsDownFacingMeshAndSharedVerticesAreIndexedOnce()
        {
            var meshes = new List<IMesh> { new Quad(1), new Quad(-1) };

            var (allCoords, allIndices) = MeshCreatorCore.GetTrianglesFromMeshes(meshes, new Identity(), ignoreFacesThatCantBeUsedForML: false);
            var (mlCoords, mlIndices) = MeshCreatorCore.GetTrianglesFromMeshes(meshes, new Identity(), ignoreFacesThatCantBeUsedForML: true);

            // Both quads have the same four points, so the vertex list is 4 × 3 = 12 coordinates
            // either way; indices are 2 quads × 2 triangles × 3 = 12.
            Assert.Equal(12, allCoords.Count);
            Assert.Equal(12, allIndices.Count);
            // Only the up-facing quad is kept, and its shared vertices 1 and 2 are reused, not
            // duplicated.
            Assert.Equal(new uint[] { 0, 1, 2, 2, 1, 3 }, mlIndices.ToArray());
            Assert.Equal(12, mlCoords.Count);
        }
    }
}
