// Stand-in for the visual-programming host's workspace and graph evaluation: HomeWorkspaceModel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Dynamo.Graph.Nodes;
using ProtoCore.Mirror;

namespace Dynamo.Graph.Workspaces
{
    /// <summary>
    /// A graph read from a graph file: "Nodes" (ConcreteType, Id, Inputs and Outputs port ids, and
    /// the node type's own fields), "Connectors" (Start output port to End input port) and
    /// "View.NodeViews" (Id, Name, IsSetAsInput, IsSetAsOutput).
    /// </summary>
    public class HomeWorkspaceModel : WorkspaceModel
    {
        private readonly Dictionary<NodeModel, (NodeModel node, int port)[]> _sources = new Dictionary<NodeModel, (NodeModel, int)[]>();

        public static HomeWorkspaceModel Load(string path)
        {
            using var document = JsonDocument.Parse(File.ReadAllText(path));
            var root = document.RootElement;
            var workspace = new HomeWorkspaceModel
            {
                FileName = path,
                Name = root.TryGetProperty("Name", out var name) ? name.GetString() : Path.GetFileNameWithoutExtension(path)
            };
            var inputPorts = new Dictionary<string, (NodeModel node, int index)>();
            var outputPorts = new Dictionary<string, (NodeModel node, int port)>();
            foreach (var entry in root.GetProperty("Nodes").EnumerateArray())
            {
                var typeName = entry.GetProperty("ConcreteType").GetString().Split(',')[0].Trim();
                var type = typeof(NodeModel).Assembly.GetType(typeName) ?? throw new InvalidDataException("Unknown node type " + typeName);
                var node = (NodeModel)Activator.CreateInstance(type);
                node.GUID = Guid.Parse(entry.GetProperty("Id").GetString());
                node.Name = type.Name;
                node.Load(entry);
                if (node is Nodes.ZeroTouch.DSFunction function)
                    function.GraphFolder = Path.GetDirectoryName(Path.GetFullPath(path));
                var inputs = entry.GetProperty("Inputs").EnumerateArray().Select(p => p.GetProperty("Id").GetString()).ToList();
                for (var i = 0; i < inputs.Count; i++)
                    inputPorts[inputs[i]] = (node, i);
                var outputs = entry.GetProperty("Outputs").EnumerateArray().Select(p => p.GetProperty("Id").GetString()).ToList();
                for (var i = 0; i < outputs.Count; i++)
                    outputPorts[outputs[i]] = (node, i);
                workspace._sources[node] = new (NodeModel, int)[inputs.Count];
                workspace.Nodes.Add(node);
            }
            foreach (var connector in root.GetProperty("Connectors").EnumerateArray())
            {
                var (node, index) = inputPorts[connector.GetProperty("End").GetString()];
                workspace._sources[node][index] = outputPorts[connector.GetProperty("Start").GetString()];
            }
            if (root.TryGetProperty("View", out var view) && view.TryGetProperty("NodeViews", out var nodeViews))
            {
                foreach (var nodeView in nodeViews.EnumerateArray())
                {
                    var node = workspace.Nodes.First(n => n.GUID == Guid.Parse(nodeView.GetProperty("Id").GetString()));
                    node.Name = nodeView.GetProperty("Name").GetString();
                    node.IsSetAsInput = nodeView.TryGetProperty("IsSetAsInput", out var isInput) && isInput.GetBoolean();
                    node.IsSetAsOutput = nodeView.TryGetProperty("IsSetAsOutput", out var isOutput) && isOutput.GetBoolean();
                }
            }
            return workspace;
        }

        /// <summary>
        /// Evaluates every node after the nodes feeding it. A node that throws is in Error; a node
        /// with an input without a value is in Warning; both are left without a value.
        /// </summary>
        public void Run()
        {
            // Nodes are evaluated here directly and synchronously in this process; the host
            // compiles the graph to DesignScript and runs it in its own virtual machine.
            var evaluated = new HashSet<NodeModel>();
            foreach (var node in Nodes)
                Evaluate(node, evaluated);
        }

        private void Evaluate(NodeModel node, HashSet<NodeModel> evaluated)
        {
            if (!evaluated.Add(node))
                return;
            var inputs = new List<object>();
            foreach (var (source, port) in _sources[node])
            {
                if (source != null)
                    Evaluate(source, evaluated);
                inputs.Add(source?.OutputValue(port));
            }
            node.NodeInfos.Clear();
            node.CachedValue = null;
            if (inputs.Contains(null))
            {
                node.State = ElementState.Warning;
                node.NodeInfos.Add(new Info("An input has no value", ElementState.Warning));
                return;
            }
            try
            {
                node.CachedValue = new MirrorData(node.Evaluate(inputs));
                node.State = ElementState.Active;
            }
            catch (Exception e)
            {
                node.State = ElementState.Error;
                node.NodeInfos.Add(new Info(e.Message, ElementState.Error));
            }
        }
    }
}
