// Stand-in for the assistant's server registry library: ServerRegistry, the MCP servers the web pane can reach, and the routing of its requests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.ADPDesktopSDK;

namespace Autodesk.Assistant.ServerRegistry
{
    public sealed class ServerRegistry
    {
        private readonly List<(string Id, string Name, ICustomTransportServer Server)> m_servers = new List<(string, string, ICustomTransportServer)>();

        public static ServerRegistry Instance { get; } = new ServerRegistry();

        /// <summary>The registered servers' ids and names, in registration order.</summary>
        public IReadOnlyList<(string Id, string Name)> Servers
        {
            get { lock (m_servers) return m_servers.Select(s => (s.Id, s.Name)).ToList(); }
        }

        /// <summary>Registers a server under its id; an id already registered is replaced.</summary>
        public void AddCustomServer(string id, string name, ICustomTransportServer server)
        {
            if (string.IsNullOrWhiteSpace(id)) throw new ArgumentException("A server needs an id.", nameof(id));
            if (server == null) throw new ArgumentNullException(nameof(server));
            lock (m_servers)
            {
                m_servers.RemoveAll(s => s.Id == id);
                m_servers.Add((id, name, server));
            }
        }

        /// <summary>
        /// Routes the pane's "mcpExecute" arguments: "request" is the JSON-RPC message (text or object),
        /// "serverId" the server (optional while only one is registered). The result is the server's reply text.
        /// </summary>
        public async Task<object> HandleRequestsToServers(JsonValue args)
        {
            JsonValue request = args?["request"] ?? throw new ArgumentException("The request to the MCP server is missing.");
            string id = args["serverId"]?.AsString();
            ICustomTransportServer server;
            lock (m_servers)
            {
                var matches = m_servers.Where(s => id == null || s.Id == id).ToList();
                if (matches.Count != 1)
                    throw new ArgumentException(id == null ? $"No server id given, and {m_servers.Count} servers are registered." : $"No MCP server is registered as '{id}'.");
                server = matches[0].Server;
            }
            return await server.SendRequestToServerAsync(request.AsString()).ConfigureAwait(false);
        }
    }
}
