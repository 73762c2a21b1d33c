/*
 * Hosts an MCP server inside the application and connects to it through two in-memory pipes, one
 * for each direction. StartServer builds the host on a stream transport, then opens a line-based
 * writer and reader on the opposite ends of the pipes. SendRequestToServerAsync sends one request
 * line and returns one reply line, so StartServer must reach its await first; StopServer releases
 * the streams and the host.
 */
using System;
using System.IO;
using System.IO.Pipelines;
using System.Threading.Tasks;
using Autodesk.Assistant.ServerRegistry;
using Autodesk.MCP.Tools;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Application.PrivateMcpServer
{
    /// <summary>
    /// Provides a mechanism for (simple) communication between Application the MCP Client and Server.
    /// </summary>
    class CustomTransportServer : ICustomTransportServer
    {
        /// <summary>
        /// Lines the client writes here become the MCP server's input.
        /// </summary>
        Pipe m_clientToServerPipe = new();
        /// <summary>
        /// The server's replies come through this pipe to the client reader.
        /// </summary>
        Pipe m_serverToClientPipe = new();

        IHost? m_server;
        StreamWriter? m_clientWriter;
        StreamReader? m_clientReader;

        public async void StartServer()
        {
            try
            {
                var builder = Host.CreateApplicationBuilder();
                builder.Logging.ClearProviders();

                builder.Services.AddMcpServer().WithStreamServerTransport(
                    m_clientToServerPipe.Reader.AsStream(),
                    m_serverToClientPipe.Writer.AsStream()
                ).WithPrivateTools().WithPromptsFromAssembly();

                m_server = builder.Build();

                // Note: Interestingly, it's easier to deal with IO.Stream versions of streams
                // when it comes to console window interaction...
                m_clientWriter = new(m_clientToServerPipe.Writer.AsStream(), leaveOpen: true);
                m_clientReader = new(m_serverToClientPipe.Reader.AsStream(), leaveOpen: true);

                // RunAsync keeps running until the host stops, but the writer and reader are
                // already set, so requests can be sent once this await is reached.
                await m_server.RunAsync();
            }
            catch (Exception error)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"[PrivateMcpServer] StartServer failed: {error}");
            }
        }

        public async Task<string> SendRequestToServerAsync(string jsonRpc)
        {
            // Each JSON-RPC message is one line, and the flush pushes it into the pipe so the
            // server can read it.
            await m_clientWriter!.WriteLineAsync(jsonRpc);
            await m_clientWriter!.FlushAsync();

            // Blank lines are skipped and the first non-blank line is the reply. A null means the
            // stream ended, which leads to the exception below.
            while (await m_clientReader!.ReadLineAsync() is { } response)
            {
                if (!string.IsNullOrWhiteSpace(response))
                {
                    return response;
                }
            }

            throw new Exception("No response received from server");
        }

        public void StopServer()
        {
            m_clientWriter?.Dispose();
            m_clientReader?.Dispose();

            m_server?.Dispose();
        }
    }
}
