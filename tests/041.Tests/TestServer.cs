/*
 * Runs a one-shot HTTP endpoint on the loopback address for client tests. The constructor picks a
 * free port, starts an HttpListener and a background task that waits for a single request. That
 * task copies the request's method, raw URL, headers and body into the public fields, then replies
 * with the given status and JSON body. Tests send their calls through Client, which already points
 * at that port.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace NucleusIndexClient.Tests
{
    /// <summary>
    /// Answers one request on 127.0.0.1 with a fixed status and body, and records what it got.
    /// </summary>
    sealed class TestServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        public string Method, Url, Body;
        public NameValueCollection Headers;

        public TestServer(int status, string body = "")
        {
            // Binding to port 0 lets the system choose a free port; the probe is stopped so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/") };
            Task.Run(async () =>
            {
                var context = await _listener.GetContextAsync();
                Method = context.Request.HttpMethod;
                Url = context.Request.RawUrl;
                Headers = context.Request.Headers;
                using (var reader = new StreamReader(context.Request.InputStream))
                    Body = reader.ReadToEnd();
                context.Response.StatusCode = status;
                // Responses with 204 or 304 carry no body, so neither a content type nor any bytes
                // are written for them.
                if (status != 204 && status != 304)
                {
                    context.Response.ContentType = "application/json";
                    var bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                // The fields are filled before Close, so once the client has the reply they
                // already hold the request.
                context.Response.Close();
            });
        }

        public HttpClient Client { get; }

        public void Dispose()
        {
            Client.Dispose();
            _listener.Close();
        }
    }
}
