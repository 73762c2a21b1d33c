/*
 * Serves canned HTTP answers from a background loop so that client tests can check what was sent.
 * Answer fills a locked queue the loop reads, and the loop records each request under the same
 * lock before replying. At least one answer must be queued before the first request arrives.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace VendorClients.Tests
{
    /// <summary>
    /// Answers requests on 127.0.0.1 with the queued answers in turn (the last one repeats) and
    /// records each request; stops when disposed.
    /// </summary>
    sealed class TestServer : IDisposable
    {
        public sealed class Request
        {
            public string Method, Url, Body;
            public NameValueCollection Headers;
        }

        readonly HttpListener _listener = new HttpListener();
        readonly Queue<(int Status, string Body, string[] Headers)> _answers = new Queue<(int, string, string[])>();
        public readonly List<Request> Requests = new List<Request>();

        public TestServer()
        {
            // Port 0 lets the system pick a free loopback port; the probe is stopped so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end with a slash.
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            // The loop runs unawaited on the thread pool and ends when the listener closes.
            Task.Run(Serve);
        }

        public int Port { get; }

        /// <summary>Queues an answer; headers are "Name: value" strings.</summary>
        public TestServer Answer(int status, string body = "", params string[] headers)
        {
            lock (_answers)
                _answers.Enqueue((status, body, headers));
            return this;
        }

        async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Dispose closes the listener, which makes the pending wait throw; returning then
                // ends the loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                // RawUrl keeps path and query as sent, percent escapes included, which is what the
                // tests compare.
                var request = new Request { Method = context.Request.HttpMethod, Url = context.Request.RawUrl, Headers = context.Request.Headers };
                using (var reader = new StreamReader(context.Request.InputStream))
                    request.Body = reader.ReadToEnd();
                (int Status, string Body, string[] Headers) answer;
                lock (_answers)
                {
                    Requests.Add(request);
                    // Dequeues only while more than one answer remains, so the last one stays and
                    // repeats; an empty queue makes Peek throw.
                    answer = _answers.Count > 1 ? _answers.Dequeue() : _answers.Peek();
                }
                context.Response.StatusCode = answer.Status;
                foreach (var header in answer.Headers)
                {
                    // Splitting at the first colon only keeps colons inside values: "Retry-After:
                    // 0" gives "Retry-After" and, after Trim, "0". Each header string needs a
                    // colon, or there is no second part.
                    var parts = header.Split(new[] { ':' }, 2);
                    context.Response.AddHeader(parts[0], parts[1].Trim());
                }
                // An empty body sends no content and no content type.
                if (answer.Body.Length > 0)
                {
                    context.Response.ContentType = "application/json";
                    var bytes = Encoding.UTF8.GetBytes(answer.Body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                // Close sends the response and frees the context.
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
