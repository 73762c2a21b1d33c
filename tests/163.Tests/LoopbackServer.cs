/*
 * Runs a local HTTP server for tests that records every request it receives and answers each one
 * through a function supplied by the caller. The constructor finds a free port by briefly binding
 * a TcpListener to port 0, starts an HttpListener on that port, and begins Serve in the
 * background. Serve handles one request at a time. It reads the body, queues the request in Seen
 * before calling the function, and falls back to a token or a 404 when the function returns null.
 * Dispose closes the listener, which ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ForgeClients.Tests
{
    /// <summary>One request as the server saw it.</summary>
    sealed class SeenRequest
    {
        public string Method, Path, Body;
        public NameValueCollection Headers;
    }

    /// <summary>The answer to one request: status, JSON body and extra headers.</summary>
    sealed class Answer
    {
        public int Status = 200;
        public string Body = "";
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
    }

    /// <summary>
    /// A server on 127.0.0.1 (free port) that answers every request through the given function and
    /// records what it got. "/authentication/v2/token" answers a two-legged token ("token-N" for the
    /// N-th request) unless the function answers it itself.
    /// </summary>
    sealed class LoopbackServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly Func<SeenRequest, Answer> _answer;
        /// <summary>
        /// Counts only the token answers the server makes itself, so the first default token is
        /// "token-1" and the second is "token-2", however many other requests come in between.
        /// </summary>
        int _tokens;

        public LoopbackServer(Func<SeenRequest, Answer> answer)
        {
            _answer = answer;
            // Port 0 lets the operating system choose a free port. The probe is stopped before the
            // HttpListener claims that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            Task.Run(Serve);
        }

        public int Port { get; }

        public string Url => $"http://127.0.0.1:{Port}/";

        public ConcurrentQueue<SeenRequest> Seen { get; } = new ConcurrentQueue<SeenRequest>();

        async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener, GetContextAsync throws, and the catch returns
                // to end the loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                var seen = new SeenRequest { Method = context.Request.HttpMethod, Path = context.Request.RawUrl, Headers = context.Request.Headers };
                using (var reader = new StreamReader(context.Request.InputStream))
                    seen.Body = reader.ReadToEnd();
                // The request is queued before the answer function runs, so both the function and
                // the test can already see it in Seen.
                Seen.Enqueue(seen);
                var answer = _answer(seen);
                // A null answer means the function did not handle the request. The match is by
                // prefix on RawUrl, so a token path with a query string still gets the default
                // token.
                if (answer == null && seen.Path.StartsWith("/authentication/v2/token"))
                    answer = new Answer { Body = $"{{\"access_token\":\"token-{++_tokens}\",\"token_type\":\"Bearer\",\"expires_in\":3599}}" };
                // Any other request that was not answered gets a 404 with a JSON error body.
                answer ??= new Answer { Status = 404, Body = "{\"error\":\"no route\"}" };
                context.Response.StatusCode = answer.Status;
                foreach (var header in answer.Headers)
                    context.Response.AddHeader(header.Key, header.Value);
                context.Response.ContentType = "application/json";
                var bytes = Encoding.UTF8.GetBytes(answer.Body);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Close sends the response and ends it, so the client can finish reading.
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
