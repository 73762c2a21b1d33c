using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Autodesk.Revit.AECDMTransmitter.Tests
{
    /// <summary>
    /// The local object storage the transmitter sends to when the cloud settings name the local region: it listens on
    /// localhost:4566 (loopback only), stores each PUT object (decoding the chunked upload encoding) and answers with an ETag.
    /// </summary>
    sealed class StorageServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();

        public StorageServer()
        {
            _listener.Prefixes.Add("http://localhost:4566/");
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>The stored objects by path ("/bucket/key").</summary>
        public ConcurrentDictionary<string, string> Objects { get; } = new ConcurrentDictionary<string, string>();

        async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                string text = Encoding.UTF8.GetString(body.ToArray());
                if ((context.Request.Headers["Content-Encoding"] ?? "").Contains("aws-chunked") || context.Request.Headers["x-amz-decoded-content-length"] != null)
                    text = Dechunk(text);
                if (context.Request.HttpMethod == "PUT")
                    Objects[Uri.UnescapeDataString(context.Request.Url.AbsolutePath)] = text;
                context.Response.StatusCode = 200;
                context.Response.AddHeader("ETag", "\"0123456789abcdef\"");
                context.Response.Close();
            }
        }

        /// <summary>"size[;ext]\r\ndata\r\n...0\r\n[trailers]\r\n" to the data.</summary>
        static string Dechunk(string text)
        {
            var data = new StringBuilder();
            int at = 0;
            while (at < text.Length)
            {
                int end = text.IndexOf("\r\n", at, StringComparison.Ordinal);
                int size = Convert.ToInt32(text.Substring(at, end - at).Split(';')[0], 16);
                if (size == 0) break;
                data.Append(text, end + 2, size);
                at = end + 2 + size + 2;
            }
            return data.ToString();
        }

        public void Dispose() => _listener.Close();
    }
}
