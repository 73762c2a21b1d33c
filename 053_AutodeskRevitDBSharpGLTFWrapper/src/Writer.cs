using SharpGLTF.Geometry;
using SharpGLTF.Geometry.VertexTypes;
using SharpGLTF.Materials;
using SharpGLTF.Scenes;
using SharpGLTF.Schema2;
using SharpGLTF.Transforms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text.Json;

namespace Autodesk.Revit.DB.SharpGLTFWrapper
{
    /// <summary>
    /// File writer sharpGLTF wrapper class.
    /// </summary>
    public class Writer
    {
        // fields
        private SceneBuilder m_SceneBuilder;
        /// <summary>
        /// Every added mesh becomes a child of this one root node, which is created in Reset.
        /// </summary>
        private NodeBuilder m_RootNodeBuilder;

        private string m_RootNodeName;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Writer()
        {
            Reset();
        }

        /// <summary>
        /// Adds a mesh to the GLB with single color (RGBA format).
        /// </summary>
        /// <param name="verts">Vertex coordinates (x, y, z).</param>
        /// <param name="triangles">Triangle indices.</param>
        /// <param name="colorRGBA">Mesh color (r, g, b, a).</param>
        /// <param name="id">Mesh ID. Default is null.</param>
        /// <param name="extras">Optional key-value metadata to attach as glTF extras (JSON-serializable primitives).</param>
        public void AddFace(List<double> verts, List<uint> triangles, Vector4 colorRGBA, string id = null, IDictionary<string, string> extras = null)
        {
            // Empty input adds no node. The triangle count is assumed to be a multiple of three,
            // with each index below verts.Count / 3.
            if (verts.Count == 0 || triangles.Count == 0)
            {
                return;
            }

            NodeBuilder node = m_RootNodeBuilder.CreateNode(id);
            if (extras != null)
            {
                node.Extras = JsonSerializer.Serialize(extras);
            }

            AddGeometry(verts, triangles, colorRGBA, node);
        }

        /// <summary>
        /// Adds a mesh to the GLB with vertex colors.
        /// </summary>
        /// <param name="verts">Vertex coordinates (x, y, z).</param>
        /// <param name="triangles">Triangle indices.</param>
        /// <param name="vertexColorsRGBA">Vertex colors as a list of Vector4 (r, g, b, a), one per vertex (verts.Count / 3).</param>
        /// <param name="id">Mesh ID. Default is null.</param>
        /// <param name="extras">Optional key-value metadata to attach as glTF extras (JSON-serializable primitives).</param>
        public void AddFace(List<double> verts, List<uint> triangles, List<Vector4> vertexColorsRGBA, string id = null, IDictionary<string, string> extras = null)
        {
            if (verts.Count == 0 || triangles.Count == 0)
            {
                return;
            }

            // The number of colors should match the number of vertices.
            if (vertexColorsRGBA == null || vertexColorsRGBA.Count * 3 != verts.Count)
            {
                return;
            }

            NodeBuilder node = m_RootNodeBuilder.CreateNode(id);
            if (extras != null)
            {
                node.Extras = JsonSerializer.Serialize(extras);
            }

            AddGeometry(verts, triangles, vertexColorsRGBA, node);
        }

        /// <summary>
        /// Writes the mesh geometry to GLB file.
        /// </summary>
        public void WriteGLB(string savePath)
        {
            // Each call builds the scene again from the builder, so it can be written more than
            // once and meshes added between writes.
            ModelRoot output = m_SceneBuilder.ToGltf2();
            output.SaveGLB(savePath);
        }

        /// <summary>
        /// Output mesh geometry to GLB bytes (binary format).
        /// </summary>
        /// <returns>bytes</returns>
        public byte[] WriteGLB()
        {
            ModelRoot output = m_SceneBuilder.ToGltf2();
            using (MemoryStream stream = new MemoryStream())
            {
                output.WriteGLB(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Adds a GLB (binary format) to the exporter. Should only contains one single mesh.
        /// </summary>
        /// <param name="glbStreamBytes">File stream of input GLB (binary format).</param>
        /// <param name="colorRGBA">Default color to use if the mesh does not have color.</param>
        /// <param name="transform">Transform of the mesh.</param>
        /// <param name="id">Mesh ID. Default is null.</param>
        /// <param name="extras">Optional key-value metadata to attach as glTF extras (JSON-serializable primitives).</param>
        public void AddGLBStream(byte[] glbStreamBytes, Vector4 colorRGBA, Matrix4x4 transform, string id = null, IDictionary<string, string> extras = null)
        {
            if (glbStreamBytes == null || glbStreamBytes.Length == 0)
            {
                return;
            }

            // Only positions are copied from the imported file; its normals, UVs and materials are
            // lost, and the single colorRGBA applies to everything.
            MeshBuilder<VertexPosition> mesh = new MeshBuilder<VertexPosition>();
            var material = new MaterialBuilder()
                .WithChannelParam(KnownChannel.BaseColor, KnownProperty.RGBA, colorRGBA);
            PrimitiveBuilder<MaterialBuilder, VertexPosition, VertexEmpty, VertexEmpty> primitiveBuilder = mesh.UsePrimitive(material, 3);

            NodeBuilder nodeBuilder = m_RootNodeBuilder.CreateNode(id);
            if (extras != null)
            {
                nodeBuilder.Extras = JsonSerializer.Serialize(extras);
            }

            using (MemoryStream memoryStream = new MemoryStream(glbStreamBytes))
            {
                ModelRoot importedModelRoot = ModelRoot.ReadGLB(memoryStream);
                // FlipFaces is true on this transformer only for a mirroring transform, so imported
                // triangles have their winding reversed only then.
                var transformer = new PositionGeometryTransform() { Transform = transform };
                // Every logical mesh is merged into the one primitive, not only the first, and
                // mesh data is read without the imported file's node transforms.
                foreach (SharpGLTF.Schema2.Mesh importedMesh in importedModelRoot.LogicalMeshes)
                {
                    foreach ((IVertexBuilder p0, IVertexBuilder p1, IVertexBuilder p2, _) in importedMesh.EvaluateTriangles(transformer))
                    {
                        // Revit doesn't do back face culling, so we exclude faces view from opposite side.
                        primitiveBuilder.AddTriangle(p0, p1, p2);
                    }
                }

                // The mesh is added even when no triangles were found. Only the caller's transform
                // is applied to the positions, so no further transform is added here.
                m_SceneBuilder.AddRigidMesh(mesh, nodeBuilder, AffineTransform.Identity);
            }
        }

        #region Private methods

        private void Reset()
        {
            // Random ID is used because the node name must be unique in the given scene.
            string id = Guid.NewGuid().ToString();
            // Takes the last group of the GUID, which is 12 hex characters, as the root node's
            // name.
            m_RootNodeName = id.Substring(id.LastIndexOf('-') + 1);

            m_SceneBuilder = new SceneBuilder();
            m_RootNodeBuilder = new NodeBuilder() { Name = m_RootNodeName };
            m_SceneBuilder.AddNode(m_RootNodeBuilder);
        }

        private void AddGeometry(List<double> verts, List<uint> triangles, System.Numerics.Vector4 colorRGBA, NodeBuilder node)
        {
            // Create the mesh with positions and colors.
            var builder = new MeshBuilder<VertexPosition>();
            var material = new MaterialBuilder()
                .WithChannelParam(KnownChannel.BaseColor, KnownProperty.RGBA, colorRGBA);
            var prim = builder.UsePrimitive(material, 3);

            List<VertexBuilder<VertexPosition, VertexEmpty, VertexEmpty>> vertexBuilders = new List<VertexBuilder<VertexPosition, VertexEmpty, VertexEmpty>>();
            for (int i = 0; i < verts.Count; i += 3)
            {
                // Converts Z-up (x, y, z) to glTF Y-up (x, z, -y), e.g. (1, -3, 2) becomes (1, 2,
                // 3). Coordinates are cut down from double to float.
                VertexPosition pos = new VertexPosition((float)verts[i], (float)verts[i + 2], -(float)verts[i + 1]);
                vertexBuilders.Add(new VertexBuilder<VertexPosition, VertexEmpty, VertexEmpty>(pos ));
            }

            // Any index at or beyond verts.Count / 3 throws ArgumentOutOfRangeException, and any
            // leftover indices after the last full triangle also cause an index error.
            for (int i = 0; i < triangles.Count; i += 3)
            {
                var a = vertexBuilders[(int)triangles[i]];
                var b = vertexBuilders[(int)triangles[i + 1]];
                var c = vertexBuilders[(int)triangles[i + 2]];

                // Revit doesn't do back face culling, so we exclude faces view from opposite side.
                prim.AddTriangle(a, b, c);
            }

            m_SceneBuilder.AddRigidMesh(builder, node, System.Numerics.Matrix4x4.Identity);
        }

        private void AddGeometry(List<double> verts, List<uint> triangles, List<System.Numerics.Vector4> vertexColorsRGBA, NodeBuilder node)
        {
            // Single color, it will be override by vertex colors.
            // Create the mesh with positions and colors.
            var builder = new MeshBuilder<VertexPosition, VertexColor1>();
            var material = new MaterialBuilder()
                .WithChannelParam(KnownChannel.BaseColor, KnownProperty.RGBA, System.Numerics.Vector4.One);
            var prim = builder.UsePrimitive(material, 3);

            List<VertexBuilder<VertexPosition, VertexColor1, VertexEmpty>> vertexBuilders = new List<VertexBuilder<VertexPosition, VertexColor1, VertexEmpty>>();
            for (int i = 0; i < verts.Count; i += 3)
            {
                var pos = new VertexPosition((float)verts[i], (float)verts[i + 2], -(float)verts[i + 1]);
                // i / 3 is the vertex number, e.g. coordinate index 6 takes colour 2.
                var col = new VertexColor1(vertexColorsRGBA[i / 3]);
                vertexBuilders.Add(new VertexBuilder<VertexPosition, VertexColor1, VertexEmpty>(pos, col));
            }

            for (int i = 0; i < triangles.Count; i += 3)
            {
                var a = vertexBuilders[(int)triangles[i]];
                var b = vertexBuilders[(int)triangles[i + 1]];
                var c = vertexBuilders[(int)triangles[i + 2]];

                // Revit doesn't do back face culling, so we exclude faces view from opposite side.
                prim.AddTriangle(a, b, c);
            }

            m_SceneBuilder.AddRigidMesh(builder, node, System.Numerics.Matrix4x4.Identity);
        }
        #endregion

        // Apply transformation matrix to position geometry
        private class PositionGeometryTransform : IGeometryTransform
        {
            #region public interface IGeometryTransform

            /// <summary>
            /// Matrix4x4 representing the transform applied to all the geometry.
            /// </summary>
            public Matrix4x4 Transform { get; set; }

            /// <summary>
            /// True if the geometry should be visible
            /// </summary>
            public bool Visible => true;

            /// <summary>
            /// True if the geometry must flip faces
            /// </summary>
            public bool FlipFaces => Transform.GetDeterminant() < 0;

            /// <summary>
            /// Transforms a normal.
            /// </summary>
            /// <param name="localNormal">The normal to transform.</param>
            /// <param name="normalDeltas"></param>
            /// <param name="skinWeights">Skinning joint weights to apply on the calculation.</param>
            /// <returns>The transformed normal.</returns>
            public Vector3 TransformNormal(Vector3 localNormal, IReadOnlyList<Vector3> normalDeltas, in SparseWeight8 skinWeights)
            {
                // Normals and tangents pass through unchanged. This only has an effect if normals
                // are used, and the shown code reads positions only.
                return localNormal;
            }

            /// <summary>
            /// Transforms a position.
            /// </summary>
            /// <param name="localPosition">The position to transform.</param>
            /// <param name="positionDeltas"></param>
            /// <param name="skinWeights">Skinning joint weights to apply on the calculation.</param>
            /// <returns>The transformed position.</returns>
            public Vector3 TransformPosition(Vector3 localPosition, IReadOnlyList<Vector3> positionDeltas, in SparseWeight8 skinWeights)
            {
                return Vector3.Transform(localPosition, Transform);
            }

            /// <summary>
            /// Transforms a tangent.
            /// </summary>
            /// <param name="tangent">The tangent to transform.</param>
            /// <param name="tangentDeltas"></param>
            /// <param name="skinWeights">Skinning joint weights to apply on the calculation.</param>
            /// <returns>The transformed tangent.</returns>
            public Vector4 TransformTangent(Vector4 tangent, IReadOnlyList<Vector3> tangentDeltas, in SparseWeight8 skinWeights)
            {
                return tangent;
            }

            #endregion
        }
    }
}
