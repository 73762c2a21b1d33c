// Stand-in for the visual-programming host's node types: Info (a message a node shows).
namespace Dynamo.Graph.Nodes
{
    public class Info
    {
        public Info(string message, ElementState state)
        {
            Message = message;
            State = state;
        }

        public string Message { get; }

        public ElementState State { get; }
    }
}
