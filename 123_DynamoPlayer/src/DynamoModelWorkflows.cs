using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Dynamo.Graph.Nodes;

namespace DynamoPlayer
{
    /// <summary>The steps of a graph run on the host's model; each runs on the host's thread.</summary>
    public class DynamoModelWorkflows
    {
        private readonly IPlayerHost _host;
        private readonly IDynamoPlayerLogger _logger;

        public DynamoModelWorkflows(IPlayerHost host, IDynamoPlayerLogger<DynamoModelWorkflows> logger)
        {
            _host = host;
            _logger = logger;
        }

        /// <summary>Opens the target graph unless it is the open one; ForceReopen opens it again.</summary>
        public void OpenGraph(GraphTarget target)
        {
            var path = Path.GetFullPath(target.Path);
            if (!File.Exists(path))
                throw new DynamoApiException($"Graph {target.Path} not found.", ErrorCode.NotFound);
            if (target.ForceReopen || _host.DynamoModel.CurrentWorkspace?.FileName != path)
                _host.DynamoModel.OpenFileFromPath(path, true);
        }

        /// <summary>
        /// Each value goes to an input node of the open graph, converted to the type of the node's
        /// value; a dropdown takes "index:name" or an index.
        /// </summary>
        public void SetInputs(IEnumerable<NodeValue> inputs)
        {
            foreach (var input in inputs)
            {
                var node = _host.CurrentWorkspace.Nodes.FirstOrDefault(n => n.GUID == input.NodeId);
                if (node == null || BasicNodesHandlers.GetNodeRole(node) != BasicNodesHandlers.NodeRole.Input)
                    throw new DynamoApiException($"The graph has no input node {input.NodeId}.", ErrorCode.NotFound);
                try
                {
                    if (node is CoreNodeModels.DSDropDownBase dropdown)
                    {
                        dropdown.SelectedIndex = int.Parse(input.Value.Split(':')[0], CultureInfo.InvariantCulture);
                        continue;
                    }
                    var property = node.GetType().GetProperty("Value") ?? throw new InvalidCastException("the node takes no value");
                    property.SetValue(node, Convert.ChangeType(input.Value, property.PropertyType, CultureInfo.InvariantCulture));
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is NullReferenceException)
                {
                    throw new DynamoApiException($"Input {node.Name} can't take '{input.Value}': {e.Message}", ErrorCode.BadRequest);
                }
            }
        }

        public void Run() => _host.CurrentWorkspace.Run();

        /// <summary>
        /// The open graph's inputs, outputs, issues and status as the request asks; the image is the
        /// first image output's, the geometry that of each 3D output.
        /// </summary>
        public GraphResult GetResult(RunGraph request)
        {
            var model = _host.DynamoModel;
            var workspace = _host.CurrentWorkspace;
            var options = request.ResultData ?? new GraphInfoOptions();
            List<Node> NodesOf(BasicNodesHandlers.NodeRole role) => workspace.Nodes
                .Where(n => BasicNodesHandlers.GetNodeRole(n) == role)
                .Select(n => BasicNodesHandlers.DynamoToPlayerNode(n, model, _logger, true))
                .ToList();

            var outputs = NodesOf(BasicNodesHandlers.NodeRole.Output);
            var issues = workspace.Nodes.SelectMany(n => BasicNodesHandlers.GetIssues(n) ?? []).ToList();
            string FormatOf(Node n) => n.ValueSchema?.Format;
            return new GraphResult
            {
                Info = new GraphInfo
                {
                    Name = workspace.Name,
                    Status = options.Status ? (issues.Any(i => i.Type != NodeIssueType.Warning) ? "failed" : "completed") : null,
                    Inputs = options.Inputs ? NodesOf(BasicNodesHandlers.NodeRole.Input) : [],
                    Outputs = options.Outputs ? outputs : [],
                    Issues = options.Issues ? issues : null
                },
                Image = request.GetImage ? outputs.FirstOrDefault(n => FormatOf(n) == ValueSchemaFormat.Png.ToSerializedValue())?.Value as string : null,
                Geometry = request.GetGeometry
                    ? outputs.Where(n => FormatOf(n) == ValueSchemaFormat.GLTF.ToSerializedValue() && n.Value != null)
                        .Select(n => new GeometryData { Id = n.Id, Name = n.Name, Gltf = (string)n.Value }).ToList()
                    : null
            };
        }
    }
}
