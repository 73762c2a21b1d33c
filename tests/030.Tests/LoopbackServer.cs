/*
 * Runs an HttpListener on a free loopback port and serves requests on a background task until the
 * listener stops listening. Each request is first recorded as its method, path and Authorization
 * header. The handler's string for that method and path is then sent back as JSON, or "{}" with
 * status 404 when the handler returns null. Dispose closes the listener, which makes the pending
 * GetContextAsync throw and ends the loop through the catch.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// An HTTP server on 127.0.0.1 that answers each request with the body the handler gives for its
/// method and path (404 when it gives none), and records the requests it got.
/// </summary>
sealed class LoopbackServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    public readonly string BaseUrl;
    public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

    public LoopbackServer(Func<string, string, string> handler)
    {
        // Port 0 lets the operating system pick a free port, and the probe is stopped at once so
        // the HttpListener can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(BaseUrl);
        _listener.Start();
        Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                string path = context.Request.Url.AbsolutePath;
                // The header value is appended even when it is absent, so such an entry ends in a
                // trailing space.
                Requests.Enqueue(context.Request.HttpMethod + " " + path + " " + context.Request.Headers["Authorization"]);
                string body = handler(context.Request.HttpMethod, path);
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.ContentType = "application/json";
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "{}");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        });
    }

    public void Dispose() => _listener.Close();
}
