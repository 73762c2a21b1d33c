// Stand-in for the visual-programming host's workspace: NoteModel.
using Dynamo.Graph.Nodes;

namespace Dynamo.Graph.Notes
{
    public class NoteModel
    {
        public string Text { get; set; }

        public NodeModel PinnedNode { get; set; }
    }
}
