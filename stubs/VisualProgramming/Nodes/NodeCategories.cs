// Stand-in for the visual-programming host's node attributes: NodeCategories, the library's standard node groups.
namespace Dynamo.Graph.Nodes
{
    public static class NodeCategories
    {
        public const string Create = "Create";
        public const string Action = "Action";
        public const string Query = "Query";
    }
}
