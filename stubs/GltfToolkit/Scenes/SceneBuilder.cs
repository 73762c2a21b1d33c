// Stand-in for the glTF toolkit library: SceneBuilder, nodes and rigid mesh instances turned into a glTF model.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using SharpGLTF.Geometry;
using SharpGLTF.Materials;
using SharpGLTF.Memory;
using SharpGLTF.Schema2;
using SharpGLTF.Transforms;

namespace SharpGLTF.Scenes
{
    public class SceneBuilder
    {
        private readonly List<NodeBuilder> _roots = new List<NodeBuilder>();
        private readonly List<(IMeshBuilder<MaterialBuilder> Mesh, NodeBuilder Node, AffineTransform Transform)> _instances =
            new List<(IMeshBuilder<MaterialBuilder>, NodeBuilder, AffineTransform)>();

        public SceneBuilder(string name = null) => Name = name;

        public string Name { get; set; }

        public void AddNode(NodeBuilder node) => _roots.Add(node ?? throw new ArgumentNullException(nameof(node)));

        /// <summary>Places the mesh at the node; a transform other than identity puts it on a child node with that local transform.</summary>
        public void AddRigidMesh(IMeshBuilder<MaterialBuilder> mesh, NodeBuilder node, AffineTransform transform)
        {
            _instances.Add((mesh ?? throw new ArgumentNullException(nameof(mesh)), node ?? throw new ArgumentNullException(nameof(node)), transform));
        }

        public ModelRoot ToGltf2()
        {
            ModelRoot model = ModelRoot.CreateModel();
            Scene scene = model.UseScene(Name ?? "default");
            var nodes = new Dictionary<NodeBuilder, Node>();
            var meshes = new Dictionary<IMeshBuilder<MaterialBuilder>, Mesh>();
            var materials = new Dictionary<MaterialBuilder, Material>();

            Node UseNode(NodeBuilder nb)
            {
                if (nodes.TryGetValue(nb, out Node n)) return n;
                n = nb.Parent == null ? scene.CreateNode(nb.Name) : UseNode(nb.Parent).CreateNode(nb.Name);
                n.LocalMatrix = nb.LocalMatrix;
                if (nb.Extras != null) n.Extras = nb.Extras.DeepClone();
                return nodes[nb] = n;
            }

            void UseTree(NodeBuilder nb)
            {
                UseNode(nb);
                foreach (NodeBuilder child in nb.VisualChildren) UseTree(child);
            }

            foreach (NodeBuilder root in _roots) UseTree(root);

            foreach (var (meshBuilder, nodeBuilder, transform) in _instances)
            {
                if (!meshes.TryGetValue(meshBuilder, out Mesh mesh))
                    meshes[meshBuilder] = mesh = CreateMesh(model, meshBuilder, materials);
                // A glTF mesh needs at least one primitive: a mesh without triangles is left out.
                if (mesh == null) continue;
                Node target = UseNode(nodeBuilder);
                if (target.Mesh != null || transform.Matrix != Matrix4x4.Identity)
                {
                    target = target.CreateNode(null);
                    target.LocalMatrix = transform.Matrix;
                }
                target.Mesh = mesh;
            }

            return model;
        }

        private static Mesh CreateMesh(ModelRoot model, IMeshBuilder<MaterialBuilder> meshBuilder, Dictionary<MaterialBuilder, Material> materials)
        {
            var primitives = meshBuilder.Primitives.Where(p => p.Triangles.Count > 0).ToList();
            if (primitives.Count == 0) return null;

            Mesh mesh = model.CreateMesh(meshBuilder.Name);
            foreach (IPrimitiveReader<MaterialBuilder> p in primitives)
            {
                MeshPrimitive primitive = mesh.CreatePrimitive();
                primitive.DrawPrimitiveType = PrimitiveType.TRIANGLES;
                if (p.Material != null)
                {
                    if (!materials.TryGetValue(p.Material, out Material material))
                        materials[p.Material] = material = CreateMaterial(model, p.Material);
                    primitive.Material = material;
                }

                Vector3[] positions = p.Vertices.Select(v => v.GetGeometry().GetPosition()).ToArray();
                primitive.SetVertexAccessor("POSITION", CreateVertexAccessor(model, MemoryMarshal.AsBytes(positions.AsSpan()).ToArray(), positions.Length, DimensionType.VEC3));
                // COLOR_0 is written only when some vertex has a colour other than white, whereas
                // SharpGLTF writes it whenever the vertex type carries a colour.
                if (p.Vertices.Any(v => v.GetMaterial()?.MaxColors > 0 && v.GetMaterial().GetColor(0) != Vector4.One))
                {
                    Vector4[] colors = p.Vertices.Select(v => v.GetMaterial().GetColor(0)).ToArray();
                    primitive.SetVertexAccessor("COLOR_0", CreateVertexAccessor(model, MemoryMarshal.AsBytes(colors.AsSpan()).ToArray(), colors.Length, DimensionType.VEC4));
                }

                uint[] indices = p.Triangles.SelectMany(t => new[] { (uint)t.A, (uint)t.B, (uint)t.C }).ToArray();
                BufferView indexView = model.UseBufferView(MemoryMarshal.AsBytes(indices.AsSpan()).ToArray(), 0, null, 0, BufferMode.ELEMENT_ARRAY_BUFFER);
                Accessor indexAccessor = model.CreateAccessor();
                indexAccessor.SetIndexData(indexView, 0, indices.Length, IndexEncodingType.UNSIGNED_INT);
                primitive.SetIndexAccessor(indexAccessor);
            }
            return mesh;
        }

        private static Accessor CreateVertexAccessor(ModelRoot model, byte[] data, int count, DimensionType dimensions)
        {
            BufferView view = model.UseBufferView(data, 0, null, 0, BufferMode.ARRAY_BUFFER);
            Accessor accessor = model.CreateAccessor();
            accessor.SetVertexData(view, 0, count, new AttributeFormat(dimensions));
            return accessor;
        }

        private static Material CreateMaterial(ModelRoot model, MaterialBuilder builder)
        {
            Material material = model.CreateMaterial(builder.Name);
            material.InitializePBRMetallicRoughness();
            // Only the base colour is carried over here; SharpGLTF also copies the builder's other
            // channels, such as metallic and roughness factors.
            if (builder.GetChannelParam(KnownChannel.BaseColor, KnownProperty.RGBA) is Vector4 color)
            {
                MaterialChannel channel = material.FindChannel("BaseColor").Value;
                channel.Parameter = color;
                // Blending here follows the base colour's alpha, whereas SharpGLTF takes the alpha
                // mode set on the material builder.
                if (color.W < 1) material.Alpha = AlphaMode.BLEND;
            }
            return material;
        }
    }
}
