using System.Diagnostics;
using System.Globalization;
using System.Net.Http;
using System.Text;
using Autodesk.Revit.DB;
using DynamoPlayer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.AnalyticalAutomationTools
{
    /// <summary>
    /// Runs the automation graphs through the graph player: a headless graph host started on first
    /// use, serving the player API on a loopback port, and stopped with the add-in.
    /// </summary>
    internal class DynamoScriptPlayer
    {
        private static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(60);
        private readonly object _lock = new object();
        private Process _worker;
        private HttpClient _client;
        private bool _reopen;

        public static DynamoScriptPlayer Instance { get; } = new DynamoScriptPlayer();

        /// <summary>A started graph host is stopped with the process, whichever worker is current then.</summary>
        private DynamoScriptPlayer()
        {
            AppDomain.CurrentDomain.ProcessExit += (_, _) => Shutdown();
        }

        /// <summary>The headless graph host to start (a setting; in the host program's folder by default).</summary>
        public string PlayerHostPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "DynamoForRevit", "DynamoWPFCLI.exe");

        /// <summary>Opens the graph with its own input values, and returns its inputs; null when it can't.</summary>
        public GraphInfo OpenGraph(Document doc, DynamoScriptInput input)
        {
            var path = input.GetScriptPath();
            return path == null ? null : Run(path, new List<NodeValue>(), inputs: true);
        }

        /// <summary>The slider's value, with its range through min and max; 0 when the graph has no such slider.</summary>
        public double GetInputDoubleSliderNodeValue(GraphInfo graph, Guid nodeId, ref double min, ref double max)
        {
            var node = graph.Inputs.FirstOrDefault(n => n.Id == nodeId);
            if (node == null || !(node.NodeTypeProperties is JObject slider))
                return 0;
            min = slider.Value<double>("MinimumValue");
            max = slider.Value<double>("MaximumValue");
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
            return Run(path, values, inputs: false);
        }

        /// <summary>Stops the graph host, if one was started.</summary>
        public void Shutdown()
        {
            lock (_lock)
            {
                if (_worker != null && !_worker.HasExited)
                    _worker.Kill();
                _worker = null;
                _client = null;
            }
        }

        private GraphInfo Run(string path, List<NodeValue> values, bool inputs)
        {
            var request = new RunGraph
            {
                Target = new GraphTarget { Path = Path.GetFullPath(path), ForceReopen = _reopen },
                Inputs = values,
                ResultData = new GraphInfoOptions { Status = true, Inputs = inputs, Outputs = !inputs, Issues = true }
            };
            var body = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
            using var response = Client().PostAsync("v1/graph/run", body).GetAwaiter().GetResult();
            var text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            if (!response.IsSuccessStatusCode)
            {
                DynamoPlayerLogger.Default?.LogError($"Graph {path} did not run: {(int)response.StatusCode} {text}");
                return null;
            }
            _reopen = false;
            var info = JsonConvert.DeserializeObject<GraphResult>(text).Info;
            Console.WriteLine($"Graph \"{info.Name}\" {info.Status}: " + string.Join("; ", info.Inputs.Concat(info.Outputs).Select(n => $"{n.Name} = {n.ValueString?.Value ?? Convert.ToString(n.Value, CultureInfo.InvariantCulture)}")));
            return info;
        }

        /// <summary>Starts the graph host on a free loopback port and waits until its player serves.</summary>
        private HttpClient Client()
        {
            lock (_lock)
            {
                if (_client != null && _worker != null && !_worker.HasExited)
                    return _client;
                var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                probe.Start();
                var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();

                var started = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                var worker = new Process
                {
                    StartInfo = new ProcessStartInfo(PlayerHostPath, ["--playerport", port.ToString(CultureInfo.InvariantCulture), "--keepalive", "--noconsole"])
                    {
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    },
                    EnableRaisingEvents = true
                };
                worker.OutputDataReceived += (_, e) =>
                {
                    if (e.Data == null)
                        started.TrySetResult(false);
                    else if (e.Data.Contains($"server started on port {port}"))
                        started.TrySetResult(true);
                };
                worker.ErrorDataReceived += (_, _) => { };
                worker.Start();
                worker.BeginOutputReadLine();
                worker.BeginErrorReadLine();
                if (!started.Task.Wait(StartTimeout) || !started.Task.Result)
                {
                    if (!worker.HasExited)
                        worker.Kill();
                    throw new InvalidOperationException($"The graph player did not start from {PlayerHostPath}.");
                }
                _worker = worker;
                _reopen = false;
                _client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromMinutes(10) };
                return _client;
            }
        }
    }
}
