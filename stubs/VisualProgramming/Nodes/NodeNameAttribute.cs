// Stand-in for the visual-programming host's node attributes: NodeNameAttribute, a node's display name.
using System;

namespace Dynamo.Graph.Nodes
{
    [AttributeUsage(AttributeTargets.All)]
    public class NodeNameAttribute : Attribute
    {
        public NodeNameAttribute(string name) => Name = name;

        public string Name { get; }
    }
}
