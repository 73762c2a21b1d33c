// Stand-in for the glTF toolkit library: Toolkit, the evaluation of a glTF mesh's triangles as vertex builders.
using System.Collections.Generic;
using System.Numerics;
using SharpGLTF.Geometry;
using SharpGLTF.Geometry.VertexTypes;
using SharpGLTF.Transforms;

namespace SharpGLTF.Schema2
{
    public static class Toolkit
    {
        /// <summary>Each triangle of the mesh's primitives, positions passed through the transform; a transform that flips faces reverses the winding.</summary>
        public static IEnumerable<(IVertexBuilder A, IVertexBuilder B, IVertexBuilder C, Material Material)> EvaluateTriangles(this Mesh mesh, IGeometryTransform xform = null)
        {
            foreach (MeshPrimitive primitive in mesh.Primitives)
            {
                IList<Vector3> positions = primitive.GetVertexAccessor("POSITION")?.AsVector3Array();
                if (positions == null) continue;

                IVertexBuilder Vertex(int i) => new VertexBuilder<VertexPosition, VertexEmpty, VertexEmpty>(
                    new VertexPosition(xform == null ? positions[i] : xform.TransformPosition(positions[i], null, default)));

                foreach (var (a, b, c) in primitive.GetTriangleIndices())
                {
                    yield return xform != null && xform.FlipFaces
                        ? (Vertex(a), Vertex(c), Vertex(b), primitive.Material)
                        : (Vertex(a), Vertex(b), Vertex(c), primitive.Material);
                }
            }
        }
    }
}
