using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DynamoPlayer
{
    /// <summary>
    /// The player's HTTP server. It answers one request at a time through the controller and writes
    /// "server started on port N" to standard output once it listens, which is how a process that
    /// started the host learns that the player is up.
    /// </summary>
    public class PlayerServer
    {
        public enum Owner
        {
            CLI,
            Host,
            Revit
        }

        private static PlayerServer _stored;
        private readonly IPlayerHost _host;
        private readonly IDynamoPlayerLogger _logger;
        private readonly DynamoController _controller;
        private HttpListener _listener;

        public PlayerServer(IPlayerHost host, IDynamoPlayerLogger logger, DynamoController controller)
        {
            _host = host;
            _logger = logger;
            _controller = controller;
        }

        /// <summary>A port of 0 or below lets the server take a free one.</summary>
        public int DesiredPort { get; set; } = -1;

        /// <summary>Listens on every address instead of the loopback one only.</summary>
        public bool RemoteConnectionsAllowed { get; set; }

        public int Port { get; private set; }

        public IPlayerHost PlayerHost => _host;

        public Owner? StartedBy { get; private set; }

        public static PlayerServer Stored => _stored;

        public static void Store(PlayerServer server) => _stored = server;

        public static void Dismiss(PlayerServer server)
        {
            server.Stop();
            if (_stored == server)
                _stored = null;
        }

        public void Start(Owner owner)
        {
            Port = DesiredPort > 0 ? DesiredPort : FreePort();
            _listener = new HttpListener();
            if (RemoteConnectionsAllowed)
            {
                _listener.Prefixes.Add($"http://+:{Port}/");
            }
            else
            {
                _listener.Prefixes.Add($"http://localhost:{Port}/");
                _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            }
            _listener.Start();
            StartedBy = owner;
            _ = ListenAsync(_listener);
            Console.WriteLine($"server started on port {Port}");
        }

        public void Stop()
        {
            _listener?.Close();
            _listener = null;
            StartedBy = null;
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task ListenAsync(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                await HandleAsync(context);
            }
        }

        /// <summary>
        /// A refused request answers with its code, a body that is not valid JSON with 400, anything
        /// else that fails with 500; each error body has a title and a detail.
        /// </summary>
        private async Task HandleAsync(HttpListenerContext context)
        {
            var request = context.Request;
            int status = 200;
            object result;
            try
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = await reader.ReadToEndAsync();
                result = await _controller.HandleAsync(request.HttpMethod, request.Url.AbsolutePath, body);
            }
            catch (DynamoApiException e)
            {
                status = (int)e.Code;
                result = new { title = e.Code.ToString(), detail = e.Message };
            }
            catch (JsonException e)
            {
                status = 400;
                result = new { title = "Bad request body", detail = e.Message };
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"{request.HttpMethod} {request.Url.AbsolutePath} failed.");
                status = 500;
                result = new { title = "Player error", detail = e.Message };
            }

            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            try
            {
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Could not answer the request.");
            }
        }
    }
}
