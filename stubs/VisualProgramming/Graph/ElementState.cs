// Stand-in for the visual-programming host's node types: ElementState.
namespace Dynamo.Graph.Nodes
{
    public enum ElementState
    {
        Dead,
        Active,
        Warning,
        PersistentWarning,
        Error
    }
}
