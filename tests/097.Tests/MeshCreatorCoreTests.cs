/*
 * Tests MeshCreatorCore with small hand-built meshes and transforms. One test reaches the private
 * static TransformOutline by reflection and checks that a turned box still holds its turned
 * corners. The other compares triangle extraction with and without the filter for faces unusable
 * for ML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
        private sealed class Identity : ITransform
        {
            public IXYZ OfPoint(IXYZ point) => point;
        }

        // Two triangles sharing an edge, all normals pointing the given way.
        private sealed class Quad : IMesh
        {
            private readonly double _normalZ;
            /// <summary>
            /// The sign of _normalZ makes the quad face up (1) or down (-1).
            /// </summary>
            public Quad(double normalZ) => _normalZ = normalZ;
            public int NumTriangles => 2;
            /// <summary>
            /// The four corners (0,0), (1,0), (0,1) and (1,1) lie at z = 0, and a new array is
            /// built on each call.
            /// </summary>
            public IList<IXYZ> Vertices => new[] { P(0, 0), P(1, 0), P(0, 1), P(1, 1) };
            public IList<IXYZ> GetNormals() => new[] { (IXYZ)new XYZAdapter(new XYZ(0, 0, _normalZ)) };
            public IMesh Transformed(ITransform transform) => this;
            /// <summary>
            /// Triangle 0 uses vertices 0, 1, 2 and triangle 1 uses 2, 1, 3, so they share the edge
            /// between vertices 1 and 2.
            /// </summary>
            public IList<IXYZ> GetTriangleVertices(int i) => i == 0 ? new[] { Vertices[0], Vertices[1], Vertices[2] } : new[] { Vertices[2], Vertices[1], Vertices[3] };
            private static IXYZ P(double x, double y) => new XYZAdapter(new XYZ(x, y, 0));
        }

        // A link turned 45 degrees about the vertical axis.
        private sealed class Turn45 : ITransform
        {
            /// <summary>
            /// Turns by 45 degrees: x' = (x − y)/√2 and y' = (x + y)/√2. For example, (1,0,0) maps
            /// to about (0.707, 0.707, 0), and z is unchanged.
            /// </summary>
            public IXYZ OfPoint(IXYZ p) => new SimpleXYZ((p.X - p.Y) / Math.Sqrt(2), (p.X + p.Y) / Math.Sqrt(2), p.Z);
        }

        [Fact]
        public void ALinksOutlineTurnedByFortyFiveDegreesHoldsAllItsTurnedCorners()
        {
            // GetMethod returns null if the name or binding flags stop matching, and Invoke would
            // then fail.
            MethodInfo transformOutline = typeof(MeshCreatorCore).GetMethod("TransformOutline", BindingFlags.NonPublic | BindingFlags.Static);
            var turn = new Turn45();

            var outline = (SimpleOutline)transformOutline.Invoke(null, new object[] { new SimpleOutline(0, 0, 0, 1, 1, 1), turn });

            // Turning the box's min and max corners alone gives (0,0,0) and (0, 1.414, 1), an x
            // span of zero, while these corners turn to x ≈ 0.707 and x ≈ −0.707; both are inside
            // only if every corner was turned.
            foreach (var corner in new[] { new SimpleXYZ(1, 0, 0), new SimpleXYZ(0, 1, 1) })
                Assert.True(outline.Contains(turn.OfPoint(corner), 1e-9), $"{turn.OfPoint(corner)} is outside");
        }

        [Fact]
        public void MlFilterDropsDownFacingMeshAndSharedVerticesAreIndexedOnce()
        {
            var meshes = new List<IMesh> { new Quad(1), new Quad(-1) };

            var (allCoords, allIndices) = MeshCreatorCore.GetTrianglesFromMeshes(meshes, new Identity(), ignoreFacesThatCantBeUsedForML: false);
            var (mlCoords, mlIndices) = MeshCreatorCore.GetTrianglesFromMeshes(meshes, new Identity(), ignoreFacesThatCantBeUsedForML: true);

            // Both quads are kept: 2 quads × 4 vertices × 3 coordinates give 12 coordinates, and 2
            // × 2 triangles × 3 give 12 indices, so vertices are not merged across meshes.
            Assert.Equal(12, allCoords.Count);
            Assert.Equal(12, allIndices.Count);
            // Only the up-facing quad's six indices remain, with its shared vertices 1 and 2 each
            // given one index, while the next line expects all 12 coordinates to still be emitted.
            Assert.Equal(new uint[] { 0, 1, 2, 2, 1, 3 }, mlIndices.ToArray());
            Assert.Equal(12, mlCoords.Count);
        }
    }
}
