/*
 * Starts a graph player server inside a dedicated thread that runs a WPF dispatcher, then posts
 * run requests to it over HTTP and checks the JSON answers. The constructor builds host,
 * workflows, controller and server on that thread and waits until the server has started and the
 * dispatcher is captured. The thread then stays in Dispatcher.Run. Dispose stops the server, shuts
 * the dispatcher down and joins the thread, in that order.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Dynamo.Models;
using DynamoPlayer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DynamoPlayer.Tests
{
    /// <summary>A player server over a headless host whose thread runs the dispatcher, as in the host program.</summary>
    public sealed class PlayerServerTests : IDisposable
    {
        /// <summary>
        /// Node id of the graph's Width input; values sent to this id set the width.
        /// </summary>
        private const string Width = "9a3e1b2c-0000-0000-0000-00000000a001";
        /// <summary>
        /// Forward slashes keep the path valid inside the hand-built JSON, where a backslash would
        /// start an escape.
        /// </summary>
        private static readonly string Graph = Path.Combine(AppContext.BaseDirectory, "rectangle.json").Replace("\\", "/");
        private readonly Thread _hostThread;
        private readonly PlayerServer _server;
        private readonly HttpClient _http = new HttpClient();
        private Dispatcher _dispatcher;

        public PlayerServerTests()
        {
            // Set once the server has started and the dispatcher field is filled. Dispatcher.Run
            // blocks the thread, so the signal comes just before it.
            var started = new ManualResetEventSlim();
            PlayerServer server = null;
            _hostThread = new Thread(() =>
            {
                var host = new PlayerHostDynamoDefault(new DynamoModel { CLIMode = true }, new DynamoPlayerLogger<PlayerHostDynamoDefault>());
                var workflows = new DynamoModelWorkflows(host, new DynamoPlayerLogger<DynamoModelWorkflows>());
                var controller = new DynamoController(new DynamoControllerImplementation(host, workflows, new DynamoPlayerLogger<DynamoControllerImplementation>()));
                server = new PlayerServer(host, new DynamoPlayerLogger<PlayerServer>(), controller);
                server.Start(PlayerServer.Owner.CLI);
                _dispatcher = Dispatcher.CurrentDispatcher;
                started.Set();
                Dispatcher.Run();
            });
            _hostThread.Start();
            started.Wait();
            _server = server;
        }

        private async Task<(int status, JObject body)> RunGraphAsync(string inputs)
        {
            // Asks for status, inputs, outputs and issues in the result, so the tests can read all
            // of them.
            var request = $"{{\"target\":{{\"path\":\"{Graph}\"}},\"inputs\":{inputs},\"resultData\":{{\"status\":true,\"inputs\":true,\"outputs\":true,\"issues\":true}}}}";
            return await PostAsync(request);
        }

        private async Task<(int status, JObject body)> PostAsync(string body)
        {
            var response = await _http.PostAsync($"http://127.0.0.1:{_server.Port}/v1/graph/run", new StringContent(body, Encoding.UTF8, "application/json"));
            return ((int)response.StatusCode, JObject.Parse(await response.Content.ReadAsStringAsync()));
        }

        private static string Output(JObject result, string name) =>
            (string)result["info"]["outputs"].Single(o => (string)o["name"] == name)["value"];

        [Fact]
        public async Task RunsTheGraphOnTheInputsItIsSent()
        {
            // Width 7 gives Area 21 and Perimeter 20, which fits a second side of 3: 7 × 3 = 21
            // and 2 × (7 + 3) = 20.
            var (status, result) = await RunGraphAsync($"[{{\"nodeId\":\"{Width}\",\"value\":\"7\"}}]");

            Assert.Equal(200, status);
            Assert.Equal("completed", (string)result["info"]["status"]);
            Assert.Equal("21", Output(result, "Area"));
            Assert.Equal("20", Output(result, "Perimeter"));
            Assert.Empty(result["info"]["issues"]);
        }

        [Fact]
        public async Task AnswersABadInputWithAnErrorOrTheNodesIssues()
        {
            // An unknown node id is answered with 404 and a detail naming the id, and a body cut
            // short gets 400. A value the node cannot take gets 200 but a failed status, an Error
            // issue on Width and no Area value.
            var (unknownStatus, unknown) = await RunGraphAsync("[{\"nodeId\":\"00000000-0000-0000-0000-000000000001\",\"value\":\"5\"}]");
            Assert.Equal(404, unknownStatus);
            Assert.Contains("00000000-0000-0000-0000-000000000001", (string)unknown["detail"]);

            var (badBodyStatus, _) = await PostAsync("{\"target\":");
            Assert.Equal(400, badBodyStatus);

            var (status, result) = await RunGraphAsync($"[{{\"nodeId\":\"{Width}\",\"value\":\"wide\"}}]");
            Assert.Equal(200, status);
            Assert.Equal("failed", (string)result["info"]["status"]);
            var issue = result["info"]["issues"].Single(i => (string)i["type"] == "Error");
            Assert.Equal("Width", (string)issue["nodeName"]);
            Assert.Null(Output(result, "Area"));
        }

        public void Dispose()
        {
            // Dismisses the server first, then stops the dispatcher loop so the host thread can
            // end and be joined.
            PlayerServer.Dismiss(_server);
            _dispatcher.InvokeShutdown();
            _hostThread.Join();
        }
    }
}
