// Stand-in for the visual-programming host's node attributes: NodeCategoryAttribute, where a node sits in the library.
using System;

namespace Dynamo.Graph.Nodes
{
    [AttributeUsage(AttributeTargets.All)]
    public class NodeCategoryAttribute : Attribute
    {
        public NodeCategoryAttribute(string category) => ElementCategory = category;

        public string ElementCategory { get; }
    }
}
