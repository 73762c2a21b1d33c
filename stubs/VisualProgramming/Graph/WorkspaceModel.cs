// Stand-in for the visual-programming host's workspace: WorkspaceModel.
using System.Collections.Generic;
using Dynamo.Graph.Nodes;
using Dynamo.Graph.Notes;

namespace Dynamo.Graph.Workspaces
{
    public abstract class WorkspaceModel
    {
        public string Name { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// A writable list here; the host's workspace exposes its nodes read-only.
        /// </summary>
        public List<NodeModel> Nodes { get; } = new List<NodeModel>();

        public List<NoteModel> Notes { get; } = new List<NoteModel>();
    }
}
