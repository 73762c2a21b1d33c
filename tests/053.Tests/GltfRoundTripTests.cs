/*
 * Round-trips meshes through the GLB writer and reader. One test writes a face with a colour, a
 * name and metadata and reads its positions back. Another embeds a written GLB into a second
 * writer under a translation. A third feeds bytes that are not GLB to the parser.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Xunit;

namespace SharpGLTFWrapper.Tests
{
    public class GltfRoundTripTests
    {
        // A unit square in the XY plane (Z-up), two triangles sharing an edge.
        private static readonly List<double> SquareVerts = new List<double> { 0, 0, 1, 2, 0, 1, 2, 3, 1, 0, 3, 1 };
        private static readonly List<uint> SquareTriangles = new List<uint> { 0, 1, 2, 0, 2, 3 };

        [Fact]
        public void TwoFaceMeshWrittenAsGlbReadsBackInZUp()
        {
            var writer = new Writer();
            writer.AddFace(SquareVerts, SquareTriangles, new Vector4(1, 0, 0, 1), "square", new Dictionary<string, string> { ["id"] = "7" });
            byte[] glb = writer.WriteGLB();

            var reader = new Reader();
            Assert.True(reader.ParseGLB(glb));
            MeshData mesh = Assert.Single(reader.GetMeshes(true));

            Assert.Equal(6, mesh.Triangles.Count);
            // Positions are compared per triangle corner, each through its own index list, with
            // SquareVerts read at the index times three.
            for (int t = 0; t < SquareTriangles.Count; t++)
            {
                var p = mesh.Points[(int)mesh.Triangles[t]];
                int v = (int)SquareTriangles[t] * 3;
                Assert.Equal(SquareVerts[v], p.X, 5);
                Assert.Equal(SquareVerts[v + 1], p.Y, 5);
                Assert.Equal(SquareVerts[v + 2], p.Z, 5);
            }
            Assert.Null(mesh.Normals); // the writer stores positions only
        }

        [Fact]
        public void GlbStreamIsMergedWithTransformAndKeepsWinding()
        {
            var source = new Writer();
            source.AddFace(SquareVerts, SquareTriangles, new Vector4(0, 1, 0, 1));

            var writer = new Writer();
            writer.AddGLBStream(source.WriteGLB(), new Vector4(0, 0, 1, 1), Matrix4x4.CreateTranslation(10, 0, 0), "copy");
            var reader = new Reader();
            Assert.True(reader.ParseGLB(writer.WriteGLB()));
            MeshData mesh = Assert.Single(reader.GetMeshes(false));

            Assert.Equal(6, mesh.Triangles.Count);
            // The 10-unit shift in X moves the range 0 to 2 to the range 10 to 12.
            Assert.All(mesh.Points, p => Assert.InRange(p.X, 10, 12));
            // A translation does not mirror, so the first triangle (0, 1, 2) keeps its winding.
            var first = mesh.Triangles.Take(3).Select(i => mesh.Points[(int)i]).ToList();
            // Corners 0, 1 and 2 were (0,0), (2,0) and (2,3); shifted, they give X 10, 12, 12 and
            // Y 0, 0, 3, rounded to five places to absorb float error.
            Assert.Equal(new[] { 10.0, 12.0, 12.0 }, first.Select(p => System.Math.Round(p.X, 5)));
            Assert.Equal(new[] { 0.0, 0.0, 3.0 }, first.Select(p => System.Math.Round(p.Y, 5)));
        }

        [Fact]
        public void ParseRejectsBytesThatAreNotGlb()
        {
            // Eight arbitrary bytes make the parser return false rather than throw.
            Assert.False(new Reader().ParseGLB(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }));
        }
    }
}
