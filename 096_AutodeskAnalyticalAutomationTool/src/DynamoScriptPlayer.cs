using System.Globalization;
using System.Windows.Threading;
using Autodesk.Revit.DB;
using Dynamo.Models;
using DynamoPlayer;
using RevitServices.Persistence;
using RevitServices.Transactions;

namespace Autodesk.AnalyticalAutomationTools
{
    /// <summary>
    /// Runs the automation graphs through the graph player inside the host's process, against the document the
    /// caller passes, which waits for the result: the player's host queues its steps on the dispatcher of a thread
    /// of the run, which runs them until the run has its result.
    /// </summary>
    internal class DynamoScriptPlayer
    {
        private DynamoModel _model;
        private bool _reopen;

        public static DynamoScriptPlayer Instance { get; } = new DynamoScriptPlayer();

        /// <summary>Opens the graph with its own input values, and returns its inputs; null when it can't.</summary>
        public GraphInfo OpenGraph(Document doc, DynamoScriptInput input)
        {
            var path = input.GetScriptPath();
            return path == null ? null : Run(doc, path, new List<NodeValue>(), inputs: true);
        }

        /// <summary>The slider's value, with its range through min and max; 0 when the graph has no such slider.</summary>
        public double GetInputDoubleSliderNodeValue(GraphInfo graph, Guid nodeId, ref double min, ref double max)
        {
            var node = graph.Inputs.FirstOrDefault(n => n.Id == nodeId);
            if (node == null || !(node.NodeTypeProperties is SliderProperties slider))
                return 0;
            min = slider.MinimumValue;
            max = slider.MaximumValue;
            return double.Parse(Convert.ToString(node.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        /// <summary>The boolean input's value; false when the graph has no such input.</summary>
        public bool GetInputBoolSelectorNodeValue(GraphInfo graph, Guid nodeId)
        {
            var node = graph.Inputs.FirstOrDefault(n => n.Id == nodeId);
            return node?.Value is bool value && value;
        }

        /// <summary>The player keeps graphs open; a closed graph is read again from its file by the next run.</summary>
        public void CloseGraph(GraphInfo graph, string scriptPath, bool save)
        {
            _reopen = true;
        }

        /// <summary>
        /// Runs the graph with the selected element ids in its selection node and the input's
        /// values in their nodes, and returns its outputs; null when the graph can't run.
        /// </summary>
        public GraphInfo RunScriptSynchronously(Document doc, DynamoScriptInput input)
        {
            var path = input.GetScriptPath();
            if (path == null)
                return null;
            var values = new List<NodeValue>();
            if (input.SelectionNodeId != Guid.Empty)
                values.Add(new NodeValue { NodeId = input.SelectionNodeId, Value = string.Join(",", input.SelectedElements.Select(id => id.Value)) });
            foreach (var pair in input.NodesValues)
                values.Add(new NodeValue { NodeId = DynamoScriptIdManager.GetNodeId(pair.Key), Value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture) });
            return Run(doc, path, values, inputs: false);
        }

        /// <summary>Shuts the player's model down, if a graph ran.</summary>
        public void Shutdown()
        {
            _model?.ShutDown(false);
            _model = null;
        }

        private GraphInfo Run(Document doc, string path, List<NodeValue> values, bool inputs)
        {
            _model ??= new DynamoModel();
            var request = new RunGraph
            {
                Target = new GraphTarget { Path = Path.GetFullPath(path), ForceReopen = _reopen },
                Inputs = values,
                ResultData = new GraphInfoOptions { Status = true, Inputs = inputs, Outputs = !inputs, Issues = true }
            };
            // The graph's nodes change the document inside the run's one transaction, committed when the run ends.
            DocumentManager.Instance.CurrentDBDocument = doc;
            TransactionManager.Instance.EnsureInTransaction(doc);
            Task<GraphResult> run = null;
            var thread = new Thread(() =>
            {
                var host = new PlayerHostDynamoDefault(_model, new DynamoPlayerLogger<PlayerHostDynamoDefault>());
                var controller = new DynamoControllerImplementation(host, new DynamoModelWorkflows(host, new DynamoPlayerLogger<DynamoModelWorkflows>()), new DynamoPlayerLogger<DynamoControllerImplementation>());
                var dispatcher = Dispatcher.CurrentDispatcher;
                run = controller.PostGraphRunAsync(request);
                run.ContinueWith(_ => dispatcher.InvokeShutdown());
                Dispatcher.Run();
            });
            GraphResult result;
            try
            {
                thread.Start();
                thread.Join();
                result = run.GetAwaiter().GetResult();
            }
            catch (DynamoApiException e)
            {
                DynamoPlayerLogger.Default?.LogError($"Graph {path} did not run: {e.Message}");
                return null;
            }
            finally
            {
                TransactionManager.Instance.ForceCloseTransaction();
            }
            _reopen = false;
            var info = result.Info;
            Console.WriteLine($"Graph \"{info.Name}\" {info.Status}: " + string.Join("; ", info.Inputs.Concat(info.Outputs).Select(n => $"{n.Name} = {n.ValueString?.Value ?? Convert.ToString(n.Value, CultureInfo.InvariantCulture)}")));
            return info;
        }
    }
}
