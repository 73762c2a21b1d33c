/*
 * Serves exactly one HTTP request on loopback from a background task. It binds an HttpListener to
 * a free port, records the method, raw URL, headers, content encoding, content type and text body
 * into public fields, and answers with the given status and body labelled as JSON. Callers use
 * Client() to get an HttpClient whose base address includes basePath, await Served before reading
 * the fields, and dispose to close the listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// A one-request HTTP server on 127.0.0.1: records the request it gets and answers with the given
/// status and body.
/// </summary>
sealed class LocalServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly Task _serving;

    public string Method, Path, Body;
    public WebHeaderCollection Headers;
    public string ContentEncoding, ContentType;
    public readonly string BaseUrl;

    public LocalServer(int status, string responseBody, string basePath = "/")
    {
        // Port 0 lets the system choose a free port; the probe is stopped so the listener can bind
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = $"http://127.0.0.1:{port}{basePath}";
        // The prefix is the host root, not basePath, so any path reaches the listener and Path
        // shows the full URL as sent.
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        _listener.Start();
        _serving = Task.Run(async () =>
        {
            var context = await _listener.GetContextAsync();
            var request = context.Request;
            Method = request.HttpMethod;
            // RawUrl keeps the path and query with their escapes, which the client tests compare
            // literally.
            Path = request.RawUrl;
            Headers = (WebHeaderCollection)request.Headers;
            ContentEncoding = request.Headers["Content-Encoding"];
            ContentType = request.ContentType;
            var bytes = new MemoryStream();
            request.InputStream.CopyTo(bytes);
            // Gzip bodies are not decoded, so Body stays null for them instead of holding garbled
            // text.
            Body = ContentEncoding == "gzip" ? null : Encoding.UTF8.GetString(bytes.ToArray());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            // A null response body is sent as an empty body.
            var answer = Encoding.UTF8.GetBytes(responseBody ?? "");
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        });
    }

    public Task Served => _serving;

    public HttpClient Client() => new HttpClient { BaseAddress = new Uri(BaseUrl) };

    public void Dispose()
    {
        _listener.Close();
    }
}
