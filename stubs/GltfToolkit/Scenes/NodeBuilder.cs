// Stand-in for the glTF toolkit library: NodeBuilder, a named node of a scene tree with a local transform and extras.
using System.Collections.Generic;
using System.Numerics;
using System.Text.Json.Nodes;

namespace SharpGLTF.Scenes
{
    public class NodeBuilder
    {
        private readonly List<NodeBuilder> _children = new List<NodeBuilder>();

        public NodeBuilder(string name = null) => Name = name;

        public string Name { get; set; }

        public JsonNode Extras { get; set; }

        public Matrix4x4 LocalMatrix { get; set; } = Matrix4x4.Identity;

        public NodeBuilder Parent { get; private set; }

        public IReadOnlyList<NodeBuilder> VisualChildren => _children;

        public NodeBuilder CreateNode(string name = null)
        {
            var child = new NodeBuilder(name) { Parent = this };
            _children.Add(child);
            return child;
        }
    }
}
